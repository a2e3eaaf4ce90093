// Stand-in for Spine.Unity.SkeletonAnimation (spine-unity): builds its Skeleton and AnimationState
// from the SkeletonDataAsset (or from empty data when none is set) and advances the state each
// Update by Time.deltaTime * timeScale, then raises UpdateLocal, UpdateWorld and UpdateComplete.
// Nothing is drawn.
using System;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName;
        public float timeScale = 1f;

        [NonSerialized] public Skeleton skeleton;
        [NonSerialized] public AnimationState state;
        [NonSerialized] public bool valid;
        [NonSerialized] public UpdateBonesEvent UpdateLocal, UpdateWorld, UpdateComplete;

        public SkeletonDataAsset SkeletonDataAsset { get { return skeletonDataAsset; } }
        public Skeleton Skeleton { get { Initialize(false); return skeleton; } }
        public AnimationState AnimationState { get { return state; } }

        void Awake() { Initialize(false); }

        /// <summary>Builds the skeleton, its initial skin and a new AnimationState; overwrite
        /// rebuilds a valid one (the old state's entries and handlers are dropped, as in Spine).</summary>
        public void Initialize(bool overwrite)
        {
            if (valid && !overwrite) return;
            SkeletonData data = skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData(false) : new SkeletonData();
            skeleton = new Skeleton(data);
            if (!string.IsNullOrEmpty(initialSkinName) && initialSkinName != "default") skeleton.SetSkin(initialSkinName);
            state = new AnimationState(skeletonDataAsset != null ? skeletonDataAsset.GetAnimationStateData() : new AnimationStateData(data));
            valid = true;
        }

        void Update() { Update(Time.deltaTime); }

        public void Update(float deltaTime)
        {
            if (!valid) return;
            deltaTime *= timeScale;
            state.Update(deltaTime);
            state.Apply(skeleton);
            UpdateBonesEvent.Raise(UpdateLocal, this);
            UpdateBonesEvent.Raise(UpdateWorld, this);
            UpdateBonesEvent.Raise(UpdateComplete, this);
        }

        public void LateUpdate() { }
    }
}
