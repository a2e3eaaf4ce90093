// Stand-in for DG.Tweening (DOTween): Tween, Tweener and Sequence. A tween starts at its first
// update after its delay (capturing its start value then), eases, loops, fires its callbacks and
// is killed on completion unless autoKill is off. Sequences drive their nested tweens themselves.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        public float timeScale = 1f;
        public object id;
        public object target;
        public TweenCallback onPlay, onPause, onStart, onUpdate, onStepComplete, onComplete, onKill, onRewind;

        internal float duration, delay;
        internal double elapsedDelay, fullPosition;
        internal int loops = 1;
        internal LoopType loopType = DOTween.defaultLoopType;
        internal Ease easeType;
        internal float easeOvershootOrAmplitude = DOTween.defaultEaseOvershootOrAmplitude;
        internal float easePeriod = DOTween.defaultEaseOvershootOrPeriod;
        internal bool isIndependentUpdate = DOTween.defaultTimeScaleIndependent;
        internal bool autoKill = DOTween.defaultAutoKill;
        internal bool active = true, isPlaying = true, startupDone, playedOnce, delayComplete = true;
        internal bool isComplete, speedBased, isFrom, isRelative;
        internal float position;
        internal int completedLoops;
        internal Sequence sequenceParent;

        internal const double Epsilon = 1e-6;

        protected Tween() { DOTween.Register(this); }

        internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }

        internal bool TargetGone { get { return target is UnityEngine.Object o && o.destroyed; } }

        internal abstract bool Startup();

        /// <summary>Shows the tween at a position within a loop (loopIndex counts from 0).</summary>
        internal abstract void Render(int prevLoopIndex, int loopIndex, float loopPosition);

        internal static void Fire(TweenCallback cb)
        {
            if (cb == null) return;
            try { cb(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal bool EnsureStarted()
        {
            if (!startupDone)
            {
                if (TargetGone || !Startup()) return false;
                startupDone = true;
            }
            // Only onStart fires when a tween first starts in this stub; DOTween also fires onPlay
            // at that point, after any delay.
            if (!playedOnce) { playedOnce = true; Fire(onStart); }
            return true;
        }

        /// <summary>Called once per frame for a playing root tween with its scaled delta time.</summary>
        internal void Advance(double dt)
        {
            if (!delayComplete)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay - Epsilon) return;
                dt = Math.Max(0.0, elapsedDelay - delay);
                elapsedDelay = delay;
                delayComplete = true;
            }
            if (TargetGone || !EnsureStarted()) { active = false; return; }
            Goto(fullPosition + dt);
        }

        /// <summary>Moves to a position on the whole timeline (all loops, no delay) and fires the
        /// step, update and complete callbacks.</summary>
        internal void Goto(double to)
        {
            if (to < 0.0) to = 0.0;
            bool wasComplete = isComplete;
            int prevLoops = completedLoops;
            int prevIndex = wasComplete ? Math.Max(0, loops - 1) : completedLoops;
            if (duration <= 0f || (loops >= 0 && to >= FullDuration - Epsilon))
            {
                completedLoops = Math.Max(1, loops);
                position = Math.Max(0f, duration);
                fullPosition = (double)Math.Max(0f, duration) * completedLoops;
                isComplete = true;
            }
            else
            {
                completedLoops = (int)(to / duration);
                position = (float)(to - (double)completedLoops * duration);
                fullPosition = to;
                isComplete = false;
            }
            int index = isComplete ? completedLoops - 1 : completedLoops;
            Render(prevIndex, index, position);
            if (!active) return;
            for (int i = prevLoops; i < completedLoops && active; i++) Fire(onStepComplete);
            if (!active) return;
            Fire(onUpdate);
            if (isComplete && !wasComplete && active)
            {
                Fire(onComplete);
                // With autoKill off this stub leaves a completed tween playing and fires no
                // onPause; DOTween pauses a tween when it completes and fires onPause.
                if (autoKill && sequenceParent == null && active) Kill(false);
            }
        }

        internal void Kill(bool complete)
        {
            if (!active) return;
            if (complete) { DoComplete(); if (!active) return; }
            active = false;
            if (this is Sequence s) foreach (Tween t in s.Children) t.active = false;
            Fire(onKill);
        }

        internal void DoComplete()
        {
            if (!active || loops < 0 || isComplete) return;
            delayComplete = true;
            if (!EnsureStarted()) { active = false; return; }
            Goto(FullDuration);
        }

        internal void Rewind(bool includeDelay)
        {
            isPlaying = false;
            if (startupDone) RenderRewind();
            fullPosition = 0.0;
            position = 0f;
            completedLoops = 0;
            isComplete = false;
            if (includeDelay) { elapsedDelay = 0f; delayComplete = delay <= 0f; }
            Fire(onRewind);
        }

        internal virtual void RenderRewind() { Render(0, 0, 0f); }
    }

    public abstract class Tweener : Tween
    {
        internal abstract void ApplyFrom();
    }

    /// <summary>A tween of one value, read and written through a getter and setter.</summary>
    internal class ValueTweener<T> : Tweener
    {
        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly Plugins.ABSTweenPlugin<T> plugin;
        internal T startValue, endValue, changeValue;
        internal bool snapping;
        internal Func<T, T> adjustChange;

        internal ValueTweener(Func<T> getter, Action<T> setter, T endValue, float duration, Plugins.ABSTweenPlugin<T> plugin)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.plugin = plugin;
            easeType = DOTween.defaultEaseType;
        }

        internal override bool Startup()
        {
            if (!isFrom) startValue = getter();
            if (isRelative && !isFrom) endValue = plugin.Add(startValue, endValue);
            changeValue = plugin.Sub(endValue, startValue);
            if (adjustChange != null) changeValue = adjustChange(changeValue);
            if (speedBased) duration = duration > 0f ? plugin.Distance(startValue, endValue) / duration : 0f;
            return true;
        }

        internal override void ApplyFrom()
        {
            if (startupDone || TargetGone) return;
            T current = getter();
            startValue = isRelative ? plugin.Add(current, endValue) : endValue;
            endValue = current;
            isFrom = true;
            Startup();
            startupDone = true;
            setter(startValue);
        }

        internal override void Render(int prevLoopIndex, int loopIndex, float loopPosition)
        {
            if (TargetGone) { if (sequenceParent == null) active = false; return; }
            float time = loopType == LoopType.Yoyo && loopIndex % 2 == 1 ? duration - loopPosition : loopPosition;
            T value = Evaluate(time);
            if (loopType == LoopType.Incremental && loopIndex > 0) value = plugin.Add(value, plugin.Scale(changeValue, loopIndex));
            if (snapping) value = plugin.Snap(value);
            setter(value);
        }

        internal virtual T Evaluate(float time)
        {
            float e = EaseManager.Evaluate(easeType, time, duration, easeOvershootOrAmplitude, easePeriod);
            return plugin.Add(startValue, plugin.Scale(changeValue, e));
        }
    }

    /// <summary>Punch: oscillates around the start value with decreasing strength and returns to it.</summary>
    internal sealed class PunchTweener : ValueTweener<Vector3>
    {
        readonly Vector3[] offsets;
        readonly float[] durations;

        internal PunchTweener(Func<Vector3> getter, Action<Vector3> setter, Vector3 punch, float duration, int vibrato, float elasticity)
            : base(getter, setter, Vector3.zero, duration, Plugins.Vector3Plugin.Instance)
        {
            elasticity = Mathf.Clamp01(elasticity);
            float strength = punch.magnitude;
            int count = Math.Max(2, (int)(vibrato * duration));
            float decay = strength / count, sum = 0f;
            durations = new float[count];
            offsets = new Vector3[count];
            for (int i = 0; i < count; i++) { durations[i] = duration * (i + 1) / count; sum += durations[i]; }
            for (int i = 0; i < count; i++)
            {
                durations[i] = sum > 0f ? durations[i] * duration / sum : 0f;
                if (i == count - 1) { offsets[i] = Vector3.zero; continue; }
                if (i == 0) offsets[i] = punch;
                else if (i % 2 == 1) offsets[i] = -Vector3.ClampMagnitude(punch, strength * elasticity);
                else offsets[i] = Vector3.ClampMagnitude(punch, strength);
                strength -= decay;
            }
        }

        internal override Vector3 Evaluate(float time)
        {
            Vector3 from = Vector3.zero;
            for (int i = 0; i < offsets.Length; i++)
            {
                if (time <= durations[i] || i == offsets.Length - 1)
                {
                    float e = EaseManager.Evaluate(easeType, Math.Min(time, durations[i]), durations[i], easeOvershootOrAmplitude, easePeriod);
                    return startValue + from + (offsets[i] - from) * e;
                }
                time -= durations[i];
                from = offsets[i];
            }
            return startValue;
        }
    }

    /// <summary>Jump: a straight move to the end value plus numJumps arcs of height jumpPower.</summary>
    internal sealed class JumpTweener : ValueTweener<Vector3>
    {
        readonly float power;
        readonly int jumps;

        internal JumpTweener(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float power, int jumps, float duration)
            : base(getter, setter, endValue, duration, Plugins.Vector3Plugin.Instance)
        {
            this.power = power;
            this.jumps = Math.Max(1, jumps);
            easeType = Ease.Linear;
        }

        internal override Vector3 Evaluate(float time)
        {
            float t = duration > 0f ? Mathf.Clamp01(time / duration) : 1f;
            Vector3 p = startValue + changeValue * t;
            float half = t * jumps * 2f;
            int k = Math.Min((int)half, jumps * 2 - 1);
            float f = Mathf.Clamp01(half - k);
            if (k % 2 == 1) f = 1f - f;
            p.y += power * f * (2f - f);
            return p;
        }
    }

    public sealed class Sequence : Tween
    {
        class Item { public float start; public Tween tween; public TweenCallback callback; public bool fired; }

        readonly List<Item> items = new List<Item>();
        float lastInsert;
        double rendered;
        bool renderedOnce;

        internal Sequence() { easeType = Ease.Linear; }

        internal IEnumerable<Tween> Children { get { foreach (Item i in items) if (i.tween != null) yield return i.tween; } }

        internal void Add(float at, Tween t)
        {
            if (t == null || !t.active || t.sequenceParent != null) return;
            t.sequenceParent = this;
            t.isPlaying = true;
            if (t.loops < 0) t.loops = 1;
            float start = at + (t.delayComplete ? 0f : t.delay);
            t.delayComplete = true;
            items.Add(new Item { start = start, tween = t });
            lastInsert = at;
            duration = Math.Max(duration, start + t.FullDuration);
        }

        internal float Duration { get { return duration; } }

        internal override bool Startup() { return true; }

        internal override void Render(int prevLoopIndex, int loopIndex, float loopPosition)
        {
            if (loopIndex != prevLoopIndex)
            {
                RenderAt(loopType == LoopType.Yoyo && prevLoopIndex % 2 == 1 ? 0f : duration);
                if (loopType != LoopType.Yoyo) RenderRewind();
            }
            RenderAt(loopType == LoopType.Yoyo && loopIndex % 2 == 1 ? duration - loopPosition : loopPosition);
        }

        void RenderAt(double time)
        {
            if (duration > 0f && easeType != Ease.Linear) time = duration * EaseManager.Evaluate(easeType, (float)time, duration, easeOvershootOrAmplitude, easePeriod);
            bool forward = time >= rendered || !renderedOnce;
            renderedOnce = true;
            rendered = time;
            for (int n = 0; n < items.Count && active; n++)
            {
                Item i = items[forward ? n : items.Count - 1 - n];
                if (i.callback != null)
                {
                    if (forward ? !i.fired && time >= i.start - Epsilon : i.fired && time < i.start - Epsilon)
                    {
                        i.fired = forward;
                        Fire(i.callback);
                    }
                    continue;
                }
                Tween t = i.tween;
                if (!t.active || t.TargetGone) continue;
                double local = Math.Min(Math.Max(time - i.start, 0.0), t.FullDuration);
                if (forward)
                {
                    if (time < i.start - Epsilon) continue;
                    if (t.startupDone && t.playedOnce && local == t.fullPosition && (t.isComplete || local > 0f)) continue;
                    if (!t.EnsureStarted()) continue;
                    t.Goto(local);
                }
                else if (t.startupDone && local != t.fullPosition) t.Goto(local);
            }
        }

        internal override void RenderRewind()
        {
            for (int n = items.Count - 1; n >= 0; n--)
            {
                Item i = items[n];
                i.fired = false;
                Tween t = i.tween;
                if (t == null || !t.startupDone || !t.active || t.TargetGone) continue;
                t.Render(0, 0, 0f);
                t.fullPosition = 0.0;
                t.position = 0f;
                t.completedLoops = 0;
                t.isComplete = false;
            }
            rendered = 0f;
            renderedOnce = false;
        }

        internal void AppendItem(Tween t) { Add(duration, t); }
        internal void JoinItem(Tween t) { Add(lastInsert, t); }
    }
}
