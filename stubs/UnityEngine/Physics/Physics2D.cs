// Stand-in for UnityEngine.Physics2D (Unity 2D physics), plain: each fixed step it moves the
// Rigidbody2Ds, pushes dynamic bodies out of solid colliders, and sends the trigger and collision
// messages; Raycast and OverlapCircleNonAlloc test the colliders against layer masks.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics2D
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        /// <summary>Colliders this close count as touching, so resting bodies keep their contact.</summary>
        const float ContactOffset = 0.01f;

        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);
        public static bool queriesHitTriggers { get; set; } = true;
        public static bool queriesStartInColliders { get; set; } = true;

        class Contact
        {
            public Collider2D a, b;
            public bool trigger;
            public Vector2 point, normal, relativeVelocity;
            public float separation;
        }

        class Entry
        {
            public Collider2D col;
            public Rigidbody2D rb;
            public Shape2D shape;
            public bool Dynamic { get { return rb != null && rb.bodyType == RigidbodyType2D.Dynamic; } }
        }

        static Dictionary<long, Contact> contacts = new Dictionary<long, Contact>();

        static Physics2D()
        {
            PlayerLoop.PhysicsStep += Simulate;
            PlayerLoop.OnReset += Clear;
        }

        internal static void Init() { }

        // Every collider and body made, so that a step or a query looks at those alone; the
        // destroyed ones drop out as they are met.
        internal static List<Collider2D> colliders = new List<Collider2D>();
        internal static List<Rigidbody2D> bodies = new List<Rigidbody2D>();

        static void Clear()
        {
            colliders = new List<Collider2D>();
            bodies = new List<Rigidbody2D>();
            contacts = new Dictionary<long, Contact>();
            gravity = new Vector2(0f, -9.81f);
            queriesHitTriggers = true;
            queriesStartInColliders = true;
        }

        // ---------------------------------------------------------------- queries

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return Raycast(origin, direction, distance, DefaultRaycastLayers); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D best = default(RaycastHit2D);
            Vector2 dir = direction.normalized;
            if (dir == Vector2.zero || distance < 0f) return best;
            foreach (Collider2D c in Live())
            {
                if (!InQuery(c, layerMask)) continue;
                if (RayShape(origin, dir, c.WorldShape(), out float t, out Vector2 normal) && t <= distance && (!best || t < best.distance))
                    best = new RaycastHit2D { collider = c, distance = t, point = origin + dir * t, centroid = origin + dir * t, normal = normal, fraction = float.IsInfinity(distance) ? 0f : distance > 0f ? t / distance : 0f };
            }
            return best;
        }
        public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results) { return OverlapCircleNonAlloc(point, radius, results, DefaultRaycastLayers); }
        public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask)
        {
            int n = 0;
            foreach (Collider2D c in CircleOverlaps(point, radius, layerMask))
            {
                if (n >= results.Length) break;
                results[n++] = c;
            }
            return n;
        }

        static IEnumerable<Collider2D> CircleOverlaps(Vector2 point, float radius, int layerMask)
        {
            Shape2D probe = new Shape2D { circle = true, c = point, r = radius };
            foreach (Collider2D c in Live())
                if (InQuery(c, layerMask) && Touch(probe, c.WorldShape(), out _, out float depth, out _) && depth > 0f)
                    yield return c;
        }

        static bool InQuery(Collider2D c, int layerMask)
        {
            return ((1 << c.gameObject.layer) & layerMask) != 0 && (queriesHitTriggers || !c.isTrigger);
        }

        /// <summary>Nearest entry of a ray (unit direction) into a shape; a start inside counts at distance 0.</summary>
        static bool RayShape(Vector2 o, Vector2 d, Shape2D s, out float t, out Vector2 normal)
        {
            t = 0f;
            normal = -d;
            if (s.circle)
            {
                Vector2 m = o - s.c;
                float c = m.sqrMagnitude - s.r * s.r;
                if (c <= 0f) return queriesStartInColliders;
                float b = m.x * d.x + m.y * d.y;
                float disc = b * b - c;
                if (b > 0f || disc < 0f) return false;
                t = -b - (float)Math.Sqrt(disc);
                normal = (o + d * t - s.c).normalized;
                return true;
            }
            Vector2 min = s.Min, max = s.Max;
            if (o.x >= min.x && o.x <= max.x && o.y >= min.y && o.y <= max.y) return queriesStartInColliders;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = 0;
            for (int i = 0; i < 2; i++)
            {
                float oi = i == 0 ? o.x : o.y, di = i == 0 ? d.x : d.y, lo = i == 0 ? min.x : min.y, hi = i == 0 ? max.x : max.y;
                if (Math.Abs(di) < 1e-9f) { if (oi < lo || oi > hi) return false; continue; }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
                if (t1 > tmin) { tmin = t1; axis = i; }
                tmax = Math.Min(tmax, t2);
            }
            if (tmin > tmax || tmin < 0f) return false;
            t = tmin;
            normal = axis == 0 ? new Vector2(d.x > 0f ? -1f : 1f, 0f) : new Vector2(0f, d.y > 0f ? -1f : 1f);
            return true;
        }

        // ---------------------------------------------------------------- shapes

        /// <summary>The colliders that take part: enabled, on active objects, on a simulated body or none.</summary>
        static IEnumerable<Collider2D> Live()
        {
            colliders.RemoveAll(c => c.destroyed);
            foreach (Collider2D col in colliders.ToArray())
            {
                if (!col.enabledField || col.go == null || !col.go.activeInHierarchy) continue;
                Rigidbody2D rb = col.attachedRigidbody;
                if (rb == null || rb.simulated) yield return col;
            }
        }

        static List<Entry> Colliders()
        {
            return Live().Select(c => new Entry { col = c, rb = c.attachedRigidbody, shape = c.WorldShape() }).ToList();
        }

        /// <summary>Contact of a with b: normal from a to b, depth of overlap (negative when apart),
        /// and a point on the contact.</summary>
        static bool Touch(Shape2D a, Shape2D b, out Vector2 normal, out float depth, out Vector2 point)
        {
            if (a.circle && b.circle)
            {
                Vector2 d = b.c - a.c;
                float dist = d.magnitude;
                normal = dist > 1e-6f ? d / dist : Vector2.up;
                depth = a.r + b.r - dist;
                point = a.c + normal * a.r;
            }
            else if (a.circle || b.circle)
            {
                Shape2D circle = a.circle ? a : b, box = a.circle ? b : a;
                Vector2 min = box.Min, max = box.Max;
                Vector2 q = new Vector2(Math.Max(min.x, Math.Min(circle.c.x, max.x)), Math.Max(min.y, Math.Min(circle.c.y, max.y)));
                Vector2 toBox;
                if (q.x != circle.c.x || q.y != circle.c.y)
                {
                    Vector2 d = q - circle.c;
                    float dist = d.magnitude;
                    toBox = d / dist;
                    depth = circle.r - dist;
                    point = q;
                }
                else
                {
                    float left = circle.c.x - min.x, right = max.x - circle.c.x, down = circle.c.y - min.y, up = max.y - circle.c.y;
                    float m = Math.Min(Math.Min(left, right), Math.Min(down, up));
                    toBox = m == left ? Vector2.right : m == right ? Vector2.left : m == down ? Vector2.up : Vector2.down;
                    depth = circle.r + m;
                    point = circle.c - toBox * m;
                }
                normal = a.circle ? toBox : -toBox;
            }
            else
            {
                Vector2 d = b.c - a.c;
                float px = a.h.x + b.h.x - Math.Abs(d.x), py = a.h.y + b.h.y - Math.Abs(d.y);
                Vector2 lo = new Vector2(Math.Max(a.Min.x, b.Min.x), Math.Max(a.Min.y, b.Min.y));
                Vector2 hi = new Vector2(Math.Min(a.Max.x, b.Max.x), Math.Min(a.Max.y, b.Max.y));
                point = (lo + hi) * 0.5f;
                if (px < py) { normal = new Vector2(d.x < 0f ? -1f : 1f, 0f); depth = px; }
                else { normal = new Vector2(0f, d.y < 0f ? -1f : 1f); depth = py; }
                if (px < 0f && py < 0f) depth = -(float)Math.Sqrt(px * px + py * py);
            }
            return depth > -ContactOffset;
        }

        // ---------------------------------------------------------------- the step

        static void Simulate()
        {
            float dt = Time.fixedDeltaTime;
            bodies.RemoveAll(b => b.destroyed);
            foreach (Rigidbody2D rb in bodies.ToArray())
                if (rb.go != null && rb.go.activeInHierarchy && rb.simulated) rb.Integrate(dt);

            List<Entry> all = Colliders();
            Dictionary<long, Contact> now = new Dictionary<long, Contact>();
            for (int i = 0; i < all.Count; i++)
            {
                Entry a = all[i];
                if (!a.Dynamic) continue;
                for (int j = 0; j < all.Count; j++)
                {
                    Entry b = all[j];
                    if (j == i || b.Dynamic && j < i || b.rb == a.rb) continue;
                    bool trigger = a.col.isTrigger || b.col.isTrigger;
                    if (!Touch(a.shape, b.shape, out Vector2 n, out float depth, out Vector2 point)) continue;
                    if (trigger && depth <= 0f) continue;
                    Contact k = new Contact { a = a.col, b = b.col, trigger = trigger, point = point, normal = n, separation = -depth };
                    k.relativeVelocity = a.rb.velocity - (b.rb != null ? b.rb.velocity : Vector2.zero);
                    now[Key(a.col, b.col)] = k;
                    if (!trigger && depth > 0f) Resolve(a, b, n, depth, all);
                }
            }

            List<Action> messages = new List<Action>();
            foreach (KeyValuePair<long, Contact> old in contacts)
                if (!now.TryGetValue(old.Key, out Contact k) || k.trigger != old.Value.trigger)
                    messages.Add(() => Send(old.Value, "Exit"));
            foreach (KeyValuePair<long, Contact> k in now)
            {
                string phase = contacts.TryGetValue(k.Key, out Contact was) && was.trigger == k.Value.trigger ? "Stay" : "Enter";
                messages.Add(() => Send(k.Value, phase));
            }
            contacts = now;
            foreach (Action m in messages) m();
        }

        static long Key(Collider2D a, Collider2D b)
        {
            int x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? ((long)x << 32) | (uint)y : ((long)y << 32) | (uint)x;
        }

        /// <summary>Pushes the dynamic body (or both, by mass) apart along the normal and takes out the
        /// velocity into the other, with bounce and friction from the materials.</summary>
        static void Resolve(Entry a, Entry b, Vector2 n, float depth, List<Entry> all)
        {
            Rigidbody2D ra = a.rb, rb = b.Dynamic ? b.rb : null;
            float ia = 1f / ra.mass, ib = rb != null ? 1f / rb.mass : 0f;
            // The whole overlap is removed in a single step here, while Unity's solver pushes
            // overlapping bodies apart a part at a time over several steps.
            Move(ra, -n * (depth * ia / (ia + ib)), all);
            if (rb != null) Move(rb, n * (depth * ib / (ia + ib)), all);

            Vector2 vb = b.rb != null ? b.rb.velocity : Vector2.zero;
            Vector2 rel = ra.velocity - vb;
            float vn = rel.x * n.x + rel.y * n.y;
            if (vn <= 0f) return;
            // Any closing speed gives a bounce here, while Unity gives no bounce when the relative
            // speed is below its bounce threshold, which by default is 1 unit per second.
            float e = Math.Max(Bounce(a.col), Bounce(b.col));
            float mu = (float)Math.Sqrt(Friction(a.col) * Friction(b.col));
            float j = (1f + e) * vn / (ia + ib);
            Vector2 t = new Vector2(-n.y, n.x);
            float vt = rel.x * t.x + rel.y * t.y;
            float jt = Math.Max(-mu * j, Math.Min(mu * j, vt / (ia + ib)));
            // The impulse acts through the body's centre and never touches angularVelocity, so a
            // contact never spins a body here; in Unity an off-centre contact can make a body
            // rotate unless its rotation is frozen.
            Vector2 impulse = n * j + t * jt;
            ra.velocity -= impulse * ia;
            if (rb != null) rb.velocity += impulse * ib;
            Freeze(ra);
            if (rb != null) Freeze(rb);
        }

        static void Freeze(Rigidbody2D r)
        {
            Vector2 v = r.velocity;
            if ((r.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) v.x = 0f;
            if ((r.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) v.y = 0f;
            r.velocity = v;
        }

        static void Move(Rigidbody2D r, Vector2 delta, List<Entry> all)
        {
            if ((r.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) delta.x = 0f;
            if ((r.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) delta.y = 0f;
            r.position += delta;
            foreach (Entry e in all)
                if (e.rb == r) e.shape = e.col.WorldShape();
        }

        static PhysicsMaterial2D Material(Collider2D c)
        {
            if (c.sharedMaterial != null) return c.sharedMaterial;
            Rigidbody2D rb = c.attachedRigidbody;
            return rb != null ? rb.sharedMaterial : null;
        }
        static float Bounce(Collider2D c) { PhysicsMaterial2D m = Material(c); return m != null ? m.bounciness : 0f; }
        static float Friction(Collider2D c) { PhysicsMaterial2D m = Material(c); return m != null ? m.friction : 0.4f; }

        /// <summary>Sends a contact's message to both colliders' objects, and to their bodies' objects when those differ.</summary>
        static void Send(Contact k, string phase)
        {
            string name = (k.trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            Deliver(k, k.a, k.b, name, 1f);
            Deliver(k, k.b, k.a, name, -1f);
        }

        static void Deliver(Contact k, Collider2D self, Collider2D other, string name, float sign)
        {
            if (ReferenceEquals(self.gameObject, null)) return;
            Rigidbody2D rb = self.gameObject.destroyed ? null : self.attachedRigidbody;
            object arg = other;
            if (!k.trigger)
            {
                Collision2D c = new Collision2D { collider = other, otherCollider = self, relativeVelocity = k.relativeVelocity * sign };
                if (!name.EndsWith("Exit2D"))
                    c.contactList = new[] { new ContactPoint2D { point = k.point, normal = -k.normal * sign, separation = k.separation, collider = other, otherCollider = self } };
                arg = c;
            }
            PlayerLoop.SendPhysics(self.gameObject, name, arg);
            if (rb != null && rb.gameObject != self.gameObject) PlayerLoop.SendPhysics(rb.gameObject, name, arg);
        }
    }
}
