// Stand-in for Spine.AnimationState and TrackEntry (spine-csharp runtime): tracks of entries that
// advance in time, with queued entries, Start/Interrupt/End/Dispose/Complete/Event raised as Spine
// raises them (entry first, then state). No mixing: a replaced entry ends at once.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

        static readonly Animation EmptyAnimation = new Animation("<empty>", 0f);

        readonly ExposedList<TrackEntry> tracks = new ExposedList<TrackEntry>();
        readonly List<Action> queue = new List<Action>();
        readonly List<Event> fired = new List<Event>();
        bool draining;

        public event TrackEntryDelegate Start, Interrupt, End, Dispose, Complete;
        public event TrackEntryEventDelegate Event;

        public AnimationStateData Data { get; private set; }
        public float TimeScale { get; set; } = 1f;

        public AnimationState(AnimationStateData data)
        {
            if (data == null) throw new ArgumentNullException("data", "data cannot be null.");
            Data = data;
        }

        public void Update(float delta)
        {
            delta *= TimeScale;
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry current = tracks.Items[i];
                if (current == null) continue;
                current.animationLast = current.nextAnimationLast;
                current.trackLast = current.nextTrackLast;
                float currentDelta = delta * current.TimeScale;
                if (current.Delay > 0f)
                {
                    current.Delay -= currentDelta;
                    if (current.Delay > 0f) continue;
                    currentDelta = -current.Delay;
                    current.Delay = 0f;
                }
                TrackEntry next = current.Next;
                if (next != null)
                {
                    float nextTime = current.trackLast - next.Delay;
                    if (nextTime >= 0f)
                    {
                        next.Delay = 0f;
                        next.TrackTime = nextTime + delta * next.TimeScale;
                        current.TrackTime += currentDelta;
                        current.Next = null;
                        SetCurrent(i, next, true);
                        continue;
                    }
                }
                else if (current.trackLast >= current.TrackEnd)
                {
                    tracks.Items[i] = null;
                    QueueEnd(current);
                    continue;
                }
                current.TrackTime += currentDelta;
            }
            Drain();
        }

        /// <summary>
        /// No skeleton is posed here. Apply only queues each applied track's events and completion
        /// and records its last times, while Spine's Apply writes the tracks' timelines into the
        /// skeleton's bones and slots.
        /// </summary>
        public bool Apply(Skeleton skeleton)
        {
            if (skeleton == null) throw new ArgumentNullException("skeleton", "skeleton cannot be null.");
            bool applied = false;
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry current = tracks.Items[i];
                if (current == null || current.Delay > 0f) continue;
                applied = true;
                float animationTime = current.AnimationTime;
                QueueEvents(current, animationTime);
                current.nextAnimationLast = animationTime;
                current.nextTrackLast = current.TrackTime;
            }
            Drain();
            return applied;
        }

        void QueueEvents(TrackEntry entry, float animationTime)
        {
            float duration = entry.AnimationEnd;
            float trackLastWrapped = duration == 0f ? 0f : entry.trackLast % duration;
            fired.Clear();
            entry.Animation.CollectEvents(entry.animationLast, animationTime, fired);
            int i = 0, n = fired.Count;
            for (; i < n; i++)
            {
                Event e = fired[i];
                if (e.Time < trackLastWrapped) break;
                if (e.Time > duration) continue;
                QueueEvent(entry, e);
            }
            bool complete = entry.Loop
                ? duration == 0f || trackLastWrapped > entry.TrackTime % duration
                : animationTime >= duration && entry.animationLast < duration;
            if (complete) Queue(() => { entry.OnComplete(); Complete?.Invoke(entry); });
            for (; i < n; i++) QueueEvent(entry, fired[i]);
        }

        void QueueEvent(TrackEntry entry, Event e) { Queue(() => { entry.OnEvent(e); Event?.Invoke(entry, e); }); }

        public void ClearTracks()
        {
            // ClearTrack drains after each track, so the End and Dispose handlers of one track run
            // before later tracks are cleared. Spine holds its event queue until every track is
            // cleared and then drains once.
            for (int i = 0; i < tracks.Count; i++) ClearTrack(i);
            tracks.Clear();
            Drain();
        }

        public void ClearTrack(int trackIndex)
        {
            if (trackIndex >= tracks.Count) return;
            TrackEntry current = tracks.Items[trackIndex];
            if (current == null) return;
            tracks.Items[trackIndex] = null;
            QueueEnd(current);
            Drain();
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Animation animation = Data.SkeletonData.FindAnimation(animationName);
            if (animation == null) throw new ArgumentException("Animation not found: " + animationName, "animationName");
            return SetAnimation(trackIndex, animation, loop);
        }

        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            if (animation == null) throw new ArgumentNullException("animation", "animation cannot be null.");
            bool interrupt = true;
            TrackEntry current = ExpandToIndex(trackIndex);
            if (current != null)
            {
                if (current.nextTrackLast == -1f)
                {
                    // An entry that was never applied is replaced without an interruption of the new one.
                    tracks.Items[trackIndex] = null;
                    Queue(() => { current.OnInterrupt(); Interrupt?.Invoke(current); });
                    QueueEnd(current);
                    interrupt = false;
                }
                else DisposeNext(current);
            }
            TrackEntry entry = new TrackEntry(trackIndex, animation, loop);
            SetCurrent(trackIndex, entry, interrupt);
            Drain();
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            Animation animation = Data.SkeletonData.FindAnimation(animationName);
            if (animation == null) throw new ArgumentException("Animation not found: " + animationName, "animationName");
            return AddAnimation(trackIndex, animation, loop, delay);
        }

        /// <summary>Queues an entry after the track's last one; a delay of 0 or less starts it when
        /// the last one completes (its loop, for a looping one).</summary>
        public TrackEntry AddAnimation(int trackIndex, Animation animation, bool loop, float delay)
        {
            if (animation == null) throw new ArgumentNullException("animation", "animation cannot be null.");
            TrackEntry last = ExpandToIndex(trackIndex);
            if (last != null) while (last.Next != null) last = last.Next;
            TrackEntry entry = new TrackEntry(trackIndex, animation, loop);
            if (last == null)
            {
                SetCurrent(trackIndex, entry, true);
                Drain();
            }
            else
            {
                last.Next = entry;
                // Unlike Spine, the start is not moved earlier by the mix duration from
                // AnimationStateData, since no entries mix here.
                if (delay <= 0f)
                {
                    float duration = last.AnimationEnd;
                    if (duration != 0f)
                        delay += last.Loop ? duration * (1 + (int)(last.TrackTime / duration)) : Math.Max(duration, last.TrackTime);
                    else delay += last.TrackTime;
                }
            }
            entry.Delay = delay;
            return entry;
        }

        public TrackEntry SetEmptyAnimation(int trackIndex, float mixDuration)
        {
            TrackEntry entry = SetAnimation(trackIndex, EmptyAnimation, false);
            entry.MixDuration = mixDuration;
            entry.TrackEnd = mixDuration;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex >= 0 && trackIndex < tracks.Count ? tracks.Items[trackIndex] : null;
        }

        TrackEntry ExpandToIndex(int index)
        {
            if (index < 0) throw new ArgumentOutOfRangeException("index", "index must be >= 0.");
            if (index < tracks.Count) return tracks.Items[index];
            tracks.Resize(index + 1);
            return null;
        }

        void SetCurrent(int index, TrackEntry current, bool interrupt)
        {
            TrackEntry from = ExpandToIndex(index);
            tracks.Items[index] = current;
            if (from != null && interrupt) Queue(() => { from.OnInterrupt(); Interrupt?.Invoke(from); });
            Queue(() => { current.OnStart(); Start?.Invoke(current); });
            if (from != null) QueueEnd(from);
        }

        void DisposeNext(TrackEntry entry)
        {
            for (TrackEntry next = entry.Next; next != null; next = next.Next)
            {
                TrackEntry e = next;
                Queue(() => { e.OnDispose(); Dispose?.Invoke(e); });
            }
            entry.Next = null;
        }

        // End is always followed by Dispose, and the entries queued after it are disposed too.
        void QueueEnd(TrackEntry entry)
        {
            Queue(() => { entry.OnEnd(); End?.Invoke(entry); entry.OnDispose(); Dispose?.Invoke(entry); });
            DisposeNext(entry);
        }

        void Queue(Action a) { queue.Add(a); }

        void Drain()
        {
            if (draining) return;
            draining = true;
            try
            {
                while (queue.Count > 0)
                {
                    Action a = queue[0];
                    queue.RemoveAt(0);
                    a();
                }
            }
            finally { draining = false; }
        }
    }

    /// <summary>
    /// Entries are not pooled in this stub, so a TrackEntry object keeps its values after Dispose.
    /// Spine returns disposed entries to a pool and reuses them for new animations.
    /// </summary>
    public class TrackEntry
    {
        internal float animationLast = -1f, nextAnimationLast = -1f, trackLast = -1f, nextTrackLast = -1f;

        public event AnimationState.TrackEntryDelegate Start, Interrupt, End, Dispose, Complete;
        public event AnimationState.TrackEntryEventDelegate Event;

        public int TrackIndex { get; private set; }
        public Animation Animation { get; private set; }
        public bool Loop { get; set; }
        public float Delay { get; set; }
        public float TrackTime { get; set; }
        public float TrackEnd { get; set; } = float.MaxValue;
        public float TimeScale { get; set; } = 1f;
        public float MixDuration { get; set; }
        public float alpha = 1f;
        public TrackEntry Next { get; internal set; }

        internal TrackEntry(int trackIndex, Animation animation, bool loop)
        {
            TrackIndex = trackIndex;
            Animation = animation;
            Loop = loop;
        }

        /// <summary>
        /// AnimationEnd is read-only here and always the animation's duration. Spine's TrackEntry
        /// lets it be set, together with an AnimationStart that this stub lacks, and both bound
        /// AnimationTime there.
        /// </summary>
        public float AnimationEnd { get { return Animation.Duration; } }
        public float AnimationTime
        {
            get
            {
                float duration = Animation.Duration;
                if (Loop) return duration == 0f ? 0f : TrackTime % duration;
                return Math.Min(TrackTime, duration);
            }
        }

        internal void OnStart() { Start?.Invoke(this); }
        internal void OnInterrupt() { Interrupt?.Invoke(this); }
        internal void OnEnd() { End?.Invoke(this); }
        internal void OnDispose() { Dispose?.Invoke(this); }
        internal void OnComplete() { Complete?.Invoke(this); }
        internal void OnEvent(Event e) { Event?.Invoke(this, e); }

        public override string ToString() { return Animation == null ? "<none>" : Animation.Name; }
    }
}
