// Stand-in for DG.Tweening (DOTween's UI module): fade and color shortcuts on UI graphics
// (Image, Text, ...) and the CanvasGroup alpha fade.
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Plugins;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.To(() => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration, FloatPlugin.Instance, target);
        }
        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return DOTween.To(() => target.color, c => target.color = c, endValue, duration, ColorPlugin.Instance, target);
        }
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.To(() => target.alpha, a => target.alpha = a, endValue, duration, FloatPlugin.Instance, target);
        }
    }
}
