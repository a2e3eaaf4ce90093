// Stand-in for UnityEngine.Collider2D and its Box, Circle and Polygon shapes and PhysicsMaterial2D
// (Unity 2D physics). Shapes are plain: a box is its axis-aligned bounds, a polygon its bounds as a box.
using System;

namespace UnityEngine
{
    public class PhysicsMaterial2D : Object
    {
        public float friction = 0.4f;
        public float bounciness;

        public PhysicsMaterial2D() { }
        public PhysicsMaterial2D(string name) { this.name = name; }
    }

    /// <summary>A collider's world shape for one test: an axis-aligned box (half size h) or a circle (radius r).</summary>
    internal struct Shape2D
    {
        public bool circle;
        public Vector2 c, h;
        public float r;
        public Vector2 Min { get { return c - h; } }
        public Vector2 Max { get { return c + h; } }
    }

    public abstract class Collider2D : Behaviour
    {
        static Collider2D() { Physics2D.Init(); }
        protected Collider2D() { Physics2D.colliders.Add(this); }

        public bool isTrigger;
        public Vector2 offset;
        public PhysicsMaterial2D sharedMaterial;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = go.transform; t != null; t = t.parentField)
                    foreach (Component c in t.go.components)
                        if (c is Rigidbody2D rb && !rb.destroyed) return rb;
                return null;
            }
        }

        public Bounds bounds
        {
            get
            {
                Shape2D s = WorldShape();
                Vector2 size = s.circle ? new Vector2(2f * s.r, 2f * s.r) : s.h * 2f;
                return new Bounds(new Vector3(s.c.x, s.c.y, transform.position.z), new Vector3(size.x, size.y, 0f));
            }
        }

        internal abstract Shape2D WorldShape();

        /// <summary>The box that holds a local rectangle once the transform has moved, turned and scaled it.</summary>
        internal Shape2D LocalBox(Vector2 center, Vector2 half)
        {
            Transform t = transform;
            Vector3 s = t.lossyScale;
            Vector2 h = new Vector2(Math.Abs(half.x * s.x), Math.Abs(half.y * s.y));
            Vector3 right = t.rotation * Vector3.right;
            // A turned box is tested as the upright box around it. For example, at 45 degrees cos
            // and sin are both about 0.707, so a 1 by 1 box tests as about 1.41 by 1.41, while
            // Unity's box turns with the transform and keeps its size.
            float cos = Math.Abs(right.x), sin = Math.Abs(right.y);
            return new Shape2D { c = t.TransformPoint(center), h = new Vector2(cos * h.x + sin * h.y, sin * h.x + cos * h.y) };
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Shape2D WorldShape() { return LocalBox(offset, size * 0.5f); }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Shape2D WorldShape()
        {
            Vector3 s = transform.lossyScale;
            return new Shape2D { circle = true, c = transform.TransformPoint(offset), r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)) };
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        Vector2[][] paths = { new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) } };

        public Vector2[] points { get { return (Vector2[])paths[0].Clone(); } set { paths = new[] { (Vector2[])value.Clone() }; } }
        public Vector2[] GetPath(int index) { return (Vector2[])paths[index].Clone(); }

        internal override Shape2D WorldShape()
        {
            Vector2 min = new Vector2(float.MaxValue, float.MaxValue), max = new Vector2(float.MinValue, float.MinValue);
            foreach (Vector2[] path in paths)
                foreach (Vector2 p in path)
                {
                    min = new Vector2(Math.Min(min.x, p.x), Math.Min(min.y, p.y));
                    max = new Vector2(Math.Max(max.x, p.x), Math.Max(max.y, p.y));
                }
            if (min.x > max.x) min = max = Vector2.zero;
            return LocalBox(offset + (min + max) * 0.5f, (max - min) * 0.5f);
        }
    }
}
