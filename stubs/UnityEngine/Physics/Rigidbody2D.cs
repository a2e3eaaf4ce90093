// Stand-in for UnityEngine.Rigidbody2D (Unity 2D physics): a plain body that Physics2D moves each
// fixed step (gravity, drag, forces, constraints); the transform's world position is its position.
using System;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
    public enum ForceMode2D { Force = 0, Impulse = 1 }
    public enum RigidbodyInterpolation2D { None = 0, Interpolate = 1, Extrapolate = 2 }
    public enum CollisionDetectionMode2D { Discrete = 0, Continuous = 1 }
    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }

    public sealed class Rigidbody2D : Component
    {
        static Rigidbody2D() { Physics2D.Init(); }
        public Rigidbody2D() { Physics2D.bodies.Add(this); }

        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public bool simulated = true;
        public float gravityScale = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public float angularVelocity;
        public RigidbodyConstraints2D constraints;
        public PhysicsMaterial2D sharedMaterial;
        float massField = 1f;
        Vector2 velocityField;
        [NonSerialized] internal Vector2 force;
        [NonSerialized] internal Vector2? movePosition;
        [NonSerialized] internal float? moveRotation;
        [NonSerialized] float rotationField;

        public bool isKinematic
        {
            get { return bodyType == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }
        public float mass { get { return massField; } set { massField = Math.Max(value, 0.0001f); } }
        public Vector2 velocity
        {
            get { return velocityField; }
            set { if (bodyType != RigidbodyType2D.Static) velocityField = value; }
        }

        public Vector2 position
        {
            get { return transform.position; }
            set { Vector3 p = transform.position; transform.position = new Vector3(value.x, value.y, p.z); }
        }
        /// <summary>Degrees about z, not wrapped (as Unity keeps it); follows the transform when that is turned directly.</summary>
        public float rotation
        {
            get
            {
                float z = transform.eulerAngles.z;
                float d = (z - rotationField) % 360f;
                if (d < 0f) d += 360f;
                if (d > 1e-3f && d < 360f - 1e-3f) rotationField = z;
                return rotationField;
            }
            set { rotationField = value; transform.rotation = Quaternion.Euler(0f, 0f, value); }
        }

        /// <summary>
        /// This stub queues only positions. It has no MoveRotation, which Unity's Rigidbody2D has,
        /// so moveRotation is set only from inside the assembly.
        /// </summary>
        public void MovePosition(Vector2 position) { movePosition = position; }

        public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            if (mode == ForceMode2D.Impulse) velocityField += force / massField;
            else this.force += force;
        }
        public void AddRelativeForce(Vector2 relativeForce) { AddRelativeForce(relativeForce, ForceMode2D.Force); }
        public void AddRelativeForce(Vector2 relativeForce, ForceMode2D mode)
        {
            double a = rotation * Math.PI / 180.0;
            float c = (float)Math.Cos(a), s = (float)Math.Sin(a);
            AddForce(new Vector2(relativeForce.x * c - relativeForce.y * s, relativeForce.x * s + relativeForce.y * c), mode);
        }

        /// <summary>One fixed step of motion, run by Physics2D.</summary>
        internal void Integrate(float dt)
        {
            if (bodyType == RigidbodyType2D.Static) { force = Vector2.zero; movePosition = null; moveRotation = null; velocityField = Vector2.zero; angularVelocity = 0f; return; }
            if (bodyType == RigidbodyType2D.Dynamic)
            {
                velocityField += (Physics2D.gravity * gravityScale + force / massField) * dt;
                velocityField *= 1f / (1f + drag * dt);
                angularVelocity *= 1f / (1f + angularDrag * dt);
            }
            force = Vector2.zero;
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) velocityField.x = 0f;
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) velocityField.y = 0f;
            if ((constraints & RigidbodyConstraints2D.FreezeRotation) != 0) angularVelocity = 0f;

            Vector2 p = position;
            Vector2 next = movePosition ?? p + velocityField * dt;
            movePosition = null;
            if (!next.Equals(p)) position = next;
            float r = rotation;
            float nextRot = moveRotation ?? r + angularVelocity * dt;
            moveRotation = null;
            if (nextRot != r) rotation = nextRot;
        }
    }
}
