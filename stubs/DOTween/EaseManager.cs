// Stand-in for DG.Tweening (DOTween): the ease functions (Robert Penner's equations and the
// Flash eases), evaluated on the elapsed time within a duration.
using System;

namespace DG.Tweening
{
    internal static class EaseManager
    {
        const float HalfPi = (float)(Math.PI * 0.5), Pi = (float)Math.PI, TwoPi = (float)(Math.PI * 2);

        public static float Evaluate(Ease ease, float time, float duration, float overshoot, float period)
        {
            if (duration <= 0f) return 1f;
            float t = time / duration;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - (float)Math.Cos(t * HalfPi);
                case Ease.OutSine: return (float)Math.Sin(t * HalfPi);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Pi * t) - 1f);
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return -t * (t - 2f);
                case Ease.InOutQuad: t *= 2f; return t < 1f ? 0.5f * t * t : -0.5f * ((t - 1f) * (t - 3f) - 1f);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: t -= 1f; return t * t * t + 1f;
                case Ease.InOutCubic: t *= 2f; if (t < 1f) return 0.5f * t * t * t; t -= 2f; return 0.5f * (t * t * t + 2f);
                case Ease.InQuart: return t * t * t * t;
                case Ease.OutQuart: t -= 1f; return -(t * t * t * t - 1f);
                case Ease.InOutQuart: t *= 2f; if (t < 1f) return 0.5f * t * t * t * t; t -= 2f; return -0.5f * (t * t * t * t - 2f);
                case Ease.InQuint: return t * t * t * t * t;
                case Ease.OutQuint: t -= 1f; return t * t * t * t * t + 1f;
                case Ease.InOutQuint: t *= 2f; if (t < 1f) return 0.5f * t * t * t * t * t; t -= 2f; return 0.5f * (t * t * t * t * t + 2f);
                case Ease.InExpo: return time == 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1f));
                case Ease.OutExpo: return time >= duration ? 1f : 1f - (float)Math.Pow(2, -10 * t);
                case Ease.InOutExpo:
                    if (time == 0f) return 0f;
                    if (time >= duration) return 1f;
                    t *= 2f;
                    return t < 1f ? 0.5f * (float)Math.Pow(2, 10 * (t - 1f)) : 0.5f * (2f - (float)Math.Pow(2, -10 * (t - 1f)));
                case Ease.InCirc: return -((float)Math.Sqrt(1f - t * t) - 1f);
                case Ease.OutCirc: t -= 1f; return (float)Math.Sqrt(1f - t * t);
                case Ease.InOutCirc:
                    t *= 2f;
                    if (t < 1f) return -0.5f * ((float)Math.Sqrt(1f - t * t) - 1f);
                    t -= 2f;
                    return 0.5f * ((float)Math.Sqrt(1f - t * t) + 1f);
                case Ease.InElastic: return Elastic(time, duration, overshoot, period, 0);
                case Ease.OutElastic: return Elastic(time, duration, overshoot, period, 1);
                case Ease.InOutElastic: return Elastic(time, duration, overshoot, period, 2);
                case Ease.InBack: return t * t * ((overshoot + 1f) * t - overshoot);
                case Ease.OutBack: t -= 1f; return t * t * ((overshoot + 1f) * t + overshoot) + 1f;
                case Ease.InOutBack:
                    {
                        float s = overshoot * 1.525f;
                        t *= 2f;
                        if (t < 1f) return 0.5f * (t * t * ((s + 1f) * t - s));
                        t -= 2f;
                        return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
                    }
                case Ease.InBounce: return 1f - BounceOut(1f - t);
                case Ease.OutBounce: return BounceOut(t);
                case Ease.InOutBounce: return t < 0.5f ? (1f - BounceOut(1f - t * 2f)) * 0.5f : BounceOut(t * 2f - 1f) * 0.5f + 0.5f;
                // In this stub the period is ignored for the flash eases, so flashes never weaken
                // or strengthen over time; in DOTween the period, between -1 and 1, sets that
                // decay.
                case Ease.Flash: case Ease.InFlash: case Ease.OutFlash: case Ease.InOutFlash: return Flash(ease, t, overshoot);
                case Ease.INTERNAL_Zero: return 1f;
                // INTERNAL_Custom also lands here and gives OutQuad, since this stub takes no
                // custom ease function, unlike DOTween, which evaluates the tween's custom ease
                // for it.
                default: return -t * (t - 2f);
            }
        }

        static float BounceOut(float t)
        {
            if (t < 1f / 2.75f) return 7.5625f * t * t;
            if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }

        // kind 0 = in, 1 = out, 2 = in-out; the period is in the time unit of duration.
        static float Elastic(float time, float duration, float amplitude, float period, int kind)
        {
            if (time <= 0f) return 0f;
            float t = time / (kind == 2 ? duration * 0.5f : duration);
            if (t >= (kind == 2 ? 2f : 1f)) return 1f;
            if (period == 0f) period = duration * (kind == 2 ? 0.45f : 0.3f);
            float s;
            if (amplitude < 1f) { amplitude = 1f; s = period / 4f; }
            else s = period / TwoPi * (float)Math.Asin(1f / amplitude);
            if (kind == 1) return amplitude * (float)Math.Pow(2, -10 * t) * (float)Math.Sin((t * duration - s) * TwoPi / period) + 1f;
            t -= 1f;
            if (kind == 0) return -(amplitude * (float)Math.Pow(2, 10 * t) * (float)Math.Sin((t * duration - s) * TwoPi / period));
            if (t < 0f) return -0.5f * (amplitude * (float)Math.Pow(2, 10 * t) * (float)Math.Sin((t * duration - s) * TwoPi / period));
            return amplitude * (float)Math.Pow(2, -10 * t) * (float)Math.Sin((t * duration - s) * TwoPi / period) * 0.5f + 1f;
        }

        // Flash: the overshoot is the number of flashes; each flash runs from the start value to the
        // end value or back, so an odd count ends on the end value and an even one on the start.
        static float Flash(Ease ease, float t, float flashes)
        {
            if (flashes <= 0f) flashes = 1f;
            float phase = t * flashes;
            int step = Math.Max(1, (int)Math.Ceiling(phase));
            float f = phase - (step - 1);
            if (ease == Ease.InFlash) f = f * f;
            else if (ease == Ease.OutFlash) f = 1f - (1f - f) * (1f - f);
            else if (ease == Ease.InOutFlash) f = f < 0.5f ? 2f * f * f : 1f - 2f * (1f - f) * (1f - f);
            return step % 2 == 1 ? f : 1f - f;
        }
    }
}
