// Stand-in for Spine.Unity.SkeletonGraphic (spine-unity): the UI version of SkeletonAnimation.
// Initialize builds the skeleton with the initial skin and starts startingAnimation on track 0;
// Update advances it by Time.deltaTime * timeScale. Nothing is drawn; color and material, which
// Unity's Graphic gives it, are held here: its base is MonoBehaviour, not the UI stand-in's MaskableGraphic.
using System;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonGraphic : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName = "default";
        public string startingAnimation;
        public bool startingLoop;
        public float timeScale = 1f;
        public Color color = Color.white;
        public Material material;

        [NonSerialized] protected Skeleton skeleton;
        [NonSerialized] protected AnimationState state;

        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public SkeletonDataAsset SkeletonDataAsset { get { return skeletonDataAsset; } }
        public Skeleton Skeleton { get { Initialize(false); return skeleton; } }
        public AnimationState AnimationState { get { return state; } }
        public bool IsValid { get { return skeleton != null; } }

        void Awake() { Initialize(false); }

        public void Initialize(bool overwrite)
        {
            if (IsValid && !overwrite) return;
            SkeletonData data = skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData(false) : new SkeletonData();
            skeleton = new Skeleton(data);
            if (!string.IsNullOrEmpty(initialSkinName) && initialSkinName != "default") skeleton.SetSkin(initialSkinName);
            state = new AnimationState(skeletonDataAsset != null ? skeletonDataAsset.GetAnimationStateData() : new AnimationStateData(data));
            if (!string.IsNullOrEmpty(startingAnimation))
            {
                state.SetAnimation(0, startingAnimation, startingLoop);
                Update(0f);
            }
        }

        void Update() { Update(Time.deltaTime); }

        public void Update(float deltaTime)
        {
            if (!IsValid) return;
            deltaTime *= timeScale;
            state.Update(deltaTime);
            state.Apply(skeleton);
        }
    }
}
