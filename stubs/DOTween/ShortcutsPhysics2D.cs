// Stand-in for DG.Tweening (DOTween's Physics2D module): moving a Rigidbody2D.
using UnityEngine;
using DG.Tweening.Plugins;

namespace DG.Tweening
{
    public static class DOTweenModulePhysics2D
    {
        public static Tweener DOMove(this Rigidbody2D target, Vector2 endValue, float duration, bool snapping = false)
        {
            // Writes position directly, whereas DOTween moves the body through MovePosition.
            ValueTweener<Vector2> t = DOTween.To(() => target.position, p => target.position = p, endValue, duration, Vector2Plugin.Instance, target);
            t.snapping = snapping;
            return t;
        }
    }
}
