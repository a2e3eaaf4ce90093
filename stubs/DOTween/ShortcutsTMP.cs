// Stand-in for DG.Tweening (DOTween Pro's TextMesh Pro shortcuts): the text color fade.
using UnityEngine;
using TMPro;
using DG.Tweening.Plugins;

namespace DG.Tweening
{
    public static class ShortcutExtensionsTMPText
    {
        public static Tweener DOFade(this TMP_Text target, float endValue, float duration)
        {
            return DOTween.To(() => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration, FloatPlugin.Instance, target);
        }
    }
}
