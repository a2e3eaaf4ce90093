// Stand-in for DG.Tweening (DOTween): the Transform and RectTransform shortcuts and the
// DOKill / DOComplete calls on components. A shortcut's target is its receiver.
using System;
using UnityEngine;
using DG.Tweening.Plugins;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Tweener Snap<T>(ValueTweener<T> t, bool snapping) { t.snapping = snapping; return t; }

        static Tweener Float(Component target, Func<float> get, Action<float> set, float end, float duration, bool snapping = false)
        {
            return Snap(DOTween.To(get, set, end, duration, FloatPlugin.Instance, target), snapping);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Snap(DOTween.To(() => target.position, v => target.position = v, endValue, duration, Vector3Plugin.Instance, target), snapping);
        }
        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.position.x, v => { Vector3 p = target.position; p.x = v; target.position = p; }, endValue, duration, snapping);
        }
        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.position.y, v => { Vector3 p = target.position; p.y = v; target.position = p; }, endValue, duration, snapping);
        }
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Snap(DOTween.To(() => target.localPosition, v => target.localPosition = v, endValue, duration, Vector3Plugin.Instance, target), snapping);
        }
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.localPosition.x, v => { Vector3 p = target.localPosition; p.x = v; target.localPosition = p; }, endValue, duration, snapping);
        }
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.localPosition.y, v => { Vector3 p = target.localPosition; p.y = v; target.localPosition = p; }, endValue, duration, snapping);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(() => target.localScale, v => target.localScale = v, endValue, duration, Vector3Plugin.Instance, target);
        }
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }
        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return Float(target, () => target.localScale.x, v => { Vector3 s = target.localScale; s.x = v; target.localScale = s; }, endValue, duration);
        }
        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return Float(target, () => target.localScale.y, v => { Vector3 s = target.localScale; s.y = v; target.localScale = s; }, endValue, duration);
        }

        /// <summary>Fast takes the shortest way to the end angles; FastBeyond360 turns through the
        /// whole difference; the AxisAdd modes add the angles to the current ones.</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            ValueTweener<Vector3> t = DOTween.To(() => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, Vector3Plugin.Instance, target);
            // Every mode other than Fast and FastBeyond360 only marks the tween relative on the
            // local Euler angles. WorldAxisAdd therefore adds in local space here, whereas DOTween
            // rotates around the world axes for that mode.
            if (mode == RotateMode.Fast) t.adjustChange = c => new Vector3(Shortest(c.x), Shortest(c.y), Shortest(c.z));
            else if (mode != RotateMode.FastBeyond360) t.isRelative = true;
            return t;
        }
        static float Shortest(float a)
        {
            a %= 360f;
            return a > 180f ? a - 360f : a < -180f ? a + 360f : a;
        }

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return new PunchTweener(() => target.localScale, v => target.localScale = v, punch, duration, vibrato, elasticity) { target = target };
        }

        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            return Jump(target, new JumpTweener(() => target.position, v => target.position = v, endValue, jumpPower, numJumps, duration), snapping);
        }
        public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            return Jump(target, new JumpTweener(() => target.localPosition, v => target.localPosition = v, endValue, jumpPower, numJumps, duration), snapping);
        }
        static Sequence Jump(Transform target, JumpTweener jump, bool snapping)
        {
            jump.target = target;
            jump.snapping = snapping;
            Sequence s = DOTween.Sequence().Append(jump).SetTarget(target);
            s.easeType = DOTween.defaultEaseType;
            return s;
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.anchoredPosition.y, v => { Vector2 p = target.anchoredPosition; p.y = v; target.anchoredPosition = p; }, endValue, duration, snapping);
        }
        public static Tweener DOAnchorMin(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return Snap(DOTween.To(() => target.anchorMin, v => target.anchorMin = v, endValue, duration, Vector2Plugin.Instance, target), snapping);
        }
        public static Tweener DOAnchorMax(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return Snap(DOTween.To(() => target.anchorMax, v => target.anchorMax = v, endValue, duration, Vector2Plugin.Instance, target), snapping);
        }

        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }
        public static int DOComplete(this Component target, bool withCallbacks = false) { return DOTween.Complete(target, withCallbacks); }
    }
}
