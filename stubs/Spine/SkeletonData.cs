// Stand-in for the Spine data classes (spine-csharp runtime): SkeletonData, Animation, EventData,
// Event, Skin, SlotData, BoneData, AnimationStateData and AtlasPage. No timelines: an animation is
// a name, a duration and the events keyed on it. The data come from a SkeletonDataAsset.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class SkeletonData
    {
        internal const float DefaultDuration = 1f;
        readonly Spine.Unity.SkeletonDataAsset asset;
        readonly Dictionary<string, Animation> animations = new Dictionary<string, Animation>();
        readonly Dictionary<string, EventData> events = new Dictionary<string, EventData>();

        public ExposedList<SlotData> Slots { get; } = new ExposedList<SlotData>();

        /// <summary>Data with no asset: every animation lasts one second and no slot exists.</summary>
        public SkeletonData() { }

        internal SkeletonData(Spine.Unity.SkeletonDataAsset asset)
        {
            this.asset = asset;
            if (asset.slotNames != null)
                foreach (string s in asset.slotNames) Slots.Add(new SlotData(Slots.Count, s));
        }

        /// <summary>Any name but the empty one is found: a name that the asset does not list lasts
        /// one second. (An unset serialized name is empty in Unity, and no skeleton has that animation.)</summary>
        public Animation FindAnimation(string animationName)
        {
            if (animationName == null) throw new ArgumentNullException("animationName", "animationName cannot be null.");
            if (animationName.Length == 0) return null;
            if (animations.TryGetValue(animationName, out Animation found)) return found;
            float duration = DefaultDuration;
            if (asset != null && asset.animationDurations != null && asset.animationDurations.TryGetValue(animationName, out float d)) duration = d;
            Animation animation = new Animation(animationName, duration);
            if (asset != null && asset.animationEvents != null)
                foreach (Spine.Unity.SkeletonDataAsset.EventKey key in asset.animationEvents)
                    if (key.animation == animationName) animation.events.Add(new Event(key.time, FindEvent(key.name)));
            animation.events.Sort((a, b) => a.Time.CompareTo(b.Time));
            animations[animationName] = animation;
            return animation;
        }

        public EventData FindEvent(string eventDataName)
        {
            if (eventDataName == null) throw new ArgumentNullException("eventDataName", "eventDataName cannot be null.");
            if (!events.TryGetValue(eventDataName, out EventData data)) events[eventDataName] = data = new EventData(eventDataName);
            return data;
        }
    }

    public class Animation
    {
        internal readonly List<Event> events = new List<Event>();

        public string Name { get; private set; }
        public float Duration { get; set; }

        public Animation(string name, float duration)
        {
            if (name == null) throw new ArgumentNullException("name", "name cannot be null.");
            Name = name;
            Duration = duration;
        }

        /// <summary>The keyed events after lastTime up to time, as Spine's event timeline fires them;
        /// when lastTime is past time (a loop wrapped) the events to the end come first.</summary>
        internal void CollectEvents(float lastTime, float time, List<Event> fired)
        {
            if (events.Count == 0) return;
            if (lastTime > time)
            {
                foreach (Event e in events) if (e.Time > lastTime) fired.Add(e);
                lastTime = -1f;
            }
            foreach (Event e in events) if (e.Time > lastTime && e.Time <= time) fired.Add(e);
        }

        public override string ToString() { return Name; }
    }

    public class EventData
    {
        public string Name { get; private set; }

        public EventData(string name)
        {
            if (name == null) throw new ArgumentNullException("name", "name cannot be null.");
            Name = name;
        }

        public override string ToString() { return Name; }
    }

    public class Event
    {
        public EventData Data { get; private set; }
        public float Time { get; private set; }

        public Event(float time, EventData data)
        {
            if (data == null) throw new ArgumentNullException("data", "data cannot be null.");
            Time = time;
            Data = data;
        }

        public override string ToString() { return Data.Name; }
    }

    public class Skin
    {
        readonly string skinName;

        public Skin(string name)
        {
            if (name == null) throw new ArgumentNullException("name", "name cannot be null.");
            skinName = name;
        }

        public string name { get { return skinName; } }
        public override string ToString() { return skinName; }
    }

    public class SlotData
    {
        public string Name { get; private set; }

        public SlotData(int index, string name)
        {
            if (name == null) throw new ArgumentNullException("name", "name cannot be null.");
            Name = name;
        }

        public override string ToString() { return Name; }
    }

    public class BoneData
    {
        public string Name { get; private set; }

        public BoneData(string name)
        {
            if (name == null) throw new ArgumentNullException("name", "name cannot be null.");
            Name = name;
        }

        public override string ToString() { return Name; }
    }

    public class AnimationStateData
    {
        public SkeletonData SkeletonData { get; private set; }

        public AnimationStateData(SkeletonData skeletonData)
        {
            if (skeletonData == null) throw new ArgumentNullException("skeletonData", "skeletonData cannot be null.");
            SkeletonData = skeletonData;
        }
    }

    public class AtlasPage
    {
        public string name;
    }
}
