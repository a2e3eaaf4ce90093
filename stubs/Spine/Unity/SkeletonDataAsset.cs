// Stand-in for Spine.Unity.SkeletonDataAsset (spine-unity): the skeleton data that a scene would
// import. The start sets the animations' durations in seconds (a name not set lasts one second),
// the events keyed on animations, and the slot names.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        [Serializable]
        public struct EventKey
        {
            public string animation, name;
            public float time;
            public EventKey(string animation, string name, float time) { this.animation = animation; this.name = name; this.time = time; }
        }

        public Dictionary<string, float> animationDurations = new Dictionary<string, float>();
        public List<EventKey> animationEvents = new List<EventKey>();
        public List<string> slotNames = new List<string>();

        [NonSerialized] SkeletonData skeletonData;
        [NonSerialized] AnimationStateData stateData;

        public void Clear()
        {
            skeletonData = null;
            stateData = null;
        }

        public SkeletonData GetSkeletonData(bool quiet)
        {
            if (skeletonData == null) skeletonData = new SkeletonData(this);
            return skeletonData;
        }

        public AnimationStateData GetAnimationStateData()
        {
            if (stateData == null) stateData = new AnimationStateData(GetSkeletonData(false));
            return stateData;
        }
    }
}
