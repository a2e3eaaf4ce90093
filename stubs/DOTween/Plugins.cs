// Stand-in for DG.Tweening.Plugins (DOTween): how each value type is interpolated, measured
// (for speed-based tweens) and snapped.
using UnityEngine;

namespace DG.Tweening.Plugins
{
    /// <summary>
    /// Unlike DOTween's ABSTweenPlugin, whose subclasses evaluate and apply a tween's value
    /// themselves, these plugins only supply the arithmetic that ValueTweener uses to compute and
    /// write that value.
    /// </summary>
    public abstract class ABSTweenPlugin<T>
    {
        public abstract T Add(T a, T b);
        public abstract T Sub(T a, T b);
        public abstract T Scale(T a, float f);
        public abstract float Distance(T a, T b);
        public virtual T Snap(T a) { return a; }
        internal static float R(float f) { return (float)System.Math.Round(f); }
    }

    public sealed class FloatPlugin : ABSTweenPlugin<float>
    {
        internal static readonly FloatPlugin Instance = new FloatPlugin();
        public override float Add(float a, float b) { return a + b; }
        public override float Sub(float a, float b) { return a - b; }
        public override float Scale(float a, float f) { return a * f; }
        public override float Distance(float a, float b) { return Mathf.Abs(b - a); }
        public override float Snap(float a) { return R(a); }
    }

    public sealed class Vector2Plugin : ABSTweenPlugin<Vector2>
    {
        internal static readonly Vector2Plugin Instance = new Vector2Plugin();
        public override Vector2 Add(Vector2 a, Vector2 b) { return a + b; }
        public override Vector2 Sub(Vector2 a, Vector2 b) { return a - b; }
        public override Vector2 Scale(Vector2 a, float f) { return a * f; }
        public override float Distance(Vector2 a, Vector2 b) { return (b - a).magnitude; }
        public override Vector2 Snap(Vector2 a) { return new Vector2(R(a.x), R(a.y)); }
    }

    public sealed class Vector3Plugin : ABSTweenPlugin<Vector3>
    {
        internal static readonly Vector3Plugin Instance = new Vector3Plugin();
        public override Vector3 Add(Vector3 a, Vector3 b) { return a + b; }
        public override Vector3 Sub(Vector3 a, Vector3 b) { return a - b; }
        public override Vector3 Scale(Vector3 a, float f) { return a * f; }
        public override float Distance(Vector3 a, Vector3 b) { return (b - a).magnitude; }
        public override Vector3 Snap(Vector3 a) { return new Vector3(R(a.x), R(a.y), R(a.z)); }
    }

    public sealed class ColorPlugin : ABSTweenPlugin<Color>
    {
        internal static readonly ColorPlugin Instance = new ColorPlugin();
        public override Color Add(Color a, Color b) { return new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a); }
        public override Color Sub(Color a, Color b) { return new Color(a.r - b.r, a.g - b.g, a.b - b.b, a.a - b.a); }
        public override Color Scale(Color a, float f) { return new Color(a.r * f, a.g * f, a.b * f, a.a * f); }
        public override float Distance(Color a, Color b) { return Mathf.Abs(b.a - a.a); }
    }
}
