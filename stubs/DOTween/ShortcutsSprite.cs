// Stand-in for DG.Tweening (DOTween's Sprite module): fade and color shortcuts on SpriteRenderer.
using UnityEngine;
using DG.Tweening.Plugins;

namespace DG.Tweening
{
    public static class DOTweenModuleSprite
    {
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return DOTween.To(() => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration, FloatPlugin.Instance, target);
        }
        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return DOTween.To(() => target.color, c => target.color = c, endValue, duration, ColorPlugin.Instance, target);
        }
    }
}
