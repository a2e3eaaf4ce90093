// Stand-in for DG.Tweening.DOTween (DOTween): the global settings and the tween manager, which
// advances every playing tween once per frame from the player loop's tween hook.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTween
    {
        public static float timeScale = 1f;
        public static bool defaultTimeScaleIndependent;
        public static bool defaultAutoKill = true;
        public static bool useSafeMode = true;
        public static Ease defaultEaseType = Ease.OutQuad;
        public static float defaultEaseOvershootOrAmplitude = 1.70158f;
        public static float defaultEaseOvershootOrPeriod;
        public static LoopType defaultLoopType = LoopType.Restart;
        public static LogBehaviour logBehaviour = LogBehaviour.ErrorsOnly;

        static List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            PlayerLoop.TweenUpdate += Update;
            PlayerLoop.OnReset += Clear;
        }

        class Init_ : IDOTweenInit
        {
            public IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity) { return this; }
        }

        /// <summary>
        /// The recycleAllByDefault argument is ignored here, and SetCapacity on the returned object
        /// ignores both counts, unlike DOTween, which applies them.
        /// </summary>
        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            if (useSafeMode != null) DOTween.useSafeMode = useSafeMode.Value;
            if (logBehaviour != null) DOTween.logBehaviour = logBehaviour.Value;
            return new Init_();
        }

        public static Sequence Sequence() { return new Sequence(); }

        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (Tween t in Matching(targetOrId)) { t.Kill(complete); n++; }
            return n;
        }

        /// <summary>
        /// In this stub withCallbacks is ignored; in DOTween it decides whether a sequence's
        /// internal callbacks fire while it completes.
        /// </summary>
        public static int Complete(object targetOrId, bool withCallbacks = false)
        {
            int n = 0;
            foreach (Tween t in Matching(targetOrId))
                if (!t.isComplete && t.loops >= 0) { t.DoComplete(); n++; }
            return n;
        }

        internal static void Register(Tween t) { tweens.Add(t); }

        /// <summary>The live root tweens (nested tweens belong to their sequence) whose target or id
        /// is the given object; all of them for null.</summary>
        internal static List<Tween> Matching(object targetOrId)
        {
            List<Tween> found = new List<Tween>();
            foreach (Tween t in tweens)
                if (t.active && t.sequenceParent == null &&
                    (targetOrId == null || ReferenceEquals(t.target, targetOrId) || (t.id != null && t.id.Equals(targetOrId))))
                    found.Add(t);
            return found;
        }

        static void Update()
        {
            double dt = (double)Time.deltaTime * timeScale, udt = (double)Time.unscaledDeltaTime * timeScale;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || !t.isPlaying || t.isComplete || t.sequenceParent != null) continue;
                // Here a failing tween is logged and killed whatever useSafeMode holds, unlike
                // DOTween, which catches such errors only in safe mode.
                try { t.Advance((t.isIndependentUpdate ? udt : dt) * t.timeScale); }
                catch (NullReferenceException) { Debug.LogWarning("DOTween: a tween's target or field is missing; the tween is killed."); t.Kill(false); }
                catch (Exception e) { Debug.LogException(e); t.Kill(false); }
            }
            tweens.RemoveAll(t => !t.active);
        }

        static void Clear()
        {
            foreach (Tween t in tweens) t.active = false;
            tweens = new List<Tween>();
            timeScale = 1f;
            defaultTimeScaleIndependent = false;
            defaultAutoKill = true;
            useSafeMode = true;
            defaultEaseType = Ease.OutQuad;
            defaultEaseOvershootOrAmplitude = 1.70158f;
            defaultEaseOvershootOrPeriod = 0f;
            defaultLoopType = LoopType.Restart;
            logBehaviour = LogBehaviour.ErrorsOnly;
        }

        /// <summary>Makes a tween of one value; the shortcuts are built on it.</summary>
        internal static ValueTweener<T> To<T>(Func<T> getter, Action<T> setter, T endValue, float duration, Plugins.ABSTweenPlugin<T> plugin, object target)
        {
            ValueTweener<T> t = new ValueTweener<T>(getter, setter, endValue, duration, plugin);
            t.target = target;
            return t;
        }
    }
}
