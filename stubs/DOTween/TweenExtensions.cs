// Stand-in for DG.Tweening (DOTween): the settings, callbacks, Sequence building and control
// methods that are called on tweens (TweenSettingsExtensions and TweenExtensions).
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetTarget<T>(this T t, object target) where T : Tween { if (t != null) t.target = target; return t; }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            // Changes the loops at any time here, whereas DOTween ignores SetLoops once the tween
            // has started or been added to a Sequence.
            if (t != null) t.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops;
            return t;
        }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t == null) return t;
            t.loopType = loopType;
            return t.SetLoops(loops);
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            return t.SetEase(ease, DOTween.defaultEaseOvershootOrAmplitude, DOTween.defaultEaseOvershootOrPeriod);
        }
        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            return t.SetEase(ease, overshoot, DOTween.defaultEaseOvershootOrPeriod);
        }
        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
        {
            if (t == null) return t;
            t.easeType = ease == Ease.Unset ? (t is Sequence ? Ease.Linear : DOTween.defaultEaseType) : ease;
            t.easeOvershootOrAmplitude = amplitude;
            t.easePeriod = period;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t == null || t.playedOnce) return t;
            t.delay = delay;
            t.elapsedDelay = 0f;
            t.delayComplete = delay <= 0f;
            return t;
        }

        public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween { if (t != null && !t.startupDone) t.speedBased = isSpeedBased; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onComplete = action; return t; }

        /// <summary>Makes a TO tween a FROM tween: the target jumps to the given value at once and
        /// tweens back to its current value.</summary>
        public static T From<T>(this T t, bool isRelative = false) where T : Tweener
        {
            if (t == null || !t.active || t.startupDone) return t;
            t.isRelative = isRelative;
            t.ApplyFrom();
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t) { if (s != null) s.AppendItem(t); return s; }
        public static Sequence Join(this Sequence s, Tween t) { if (s != null) s.JoinItem(t); return s; }
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) { if (s != null) s.Add(atPosition, t); return s; }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false) { if (t != null && t.sequenceParent == null) t.Kill(complete); }
        public static void Complete(this Tween t) { if (t != null && t.sequenceParent == null) t.DoComplete(); }
        /// <summary>
        /// withCallbacks is ignored here, so a completed Sequence always fires the callbacks
        /// inserted in it as RenderAt passes them. In DOTween those fire only when withCallbacks is
        /// true.
        /// </summary>
        public static void Complete(this Tween t, bool withCallbacks) { t.Complete(); }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null && t.active && t.isPlaying && t.sequenceParent == null) { t.isPlaying = false; Tween.Fire(t.onPause); }
            return t;
        }
        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && t.active && !t.isPlaying && t.sequenceParent == null) { t.isPlaying = true; Tween.Fire(t.onPlay); }
            return t;
        }
        public static void Restart(this Tween t, bool includeDelay = true)
        {
            if (t == null || !t.active || t.sequenceParent != null) return;
            t.Rewind(includeDelay);
            t.isPlaying = true;
        }

        public static bool IsActive(this Tween t) { return t != null && t.active; }
        public static float Duration(this Tween t, bool includeLoops = true)
        {
            if (t == null) return 0f;
            return includeLoops ? (t.loops < 0 ? float.PositiveInfinity : t.FullDuration) : t.duration;
        }
    }
}
