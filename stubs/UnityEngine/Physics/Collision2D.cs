// Stand-in for UnityEngine.Collision2D, ContactPoint2D and RaycastHit2D (Unity 2D physics): the
// data Physics2D hands to the collision messages and returns from its queries.
namespace UnityEngine
{
    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
        /// <summary>Points away from the incoming collider, towards the receiver.</summary>
        public Vector2 normal { get; internal set; }
        public float separation { get; internal set; }
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
    }

    /// <summary>Seen from the receiver: collider is the incoming one, otherCollider the receiver's own.</summary>
    public class Collision2D
    {
        internal ContactPoint2D[] contactList = new ContactPoint2D[0];

        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
        public GameObject gameObject { get { Rigidbody2D rb = rigidbody; return rb != null ? rb.gameObject : collider != null ? collider.gameObject : null; } }
        public Transform transform { get { GameObject g = gameObject; return g != null ? g.transform : null; } }
        /// <summary>The receiver's velocity less the incoming body's, taken before the contact was resolved.</summary>
        public Vector2 relativeVelocity { get; internal set; }
        public bool enabled { get { return true; } }
        public ContactPoint2D[] contacts { get { return (ContactPoint2D[])contactList.Clone(); } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public Vector2 centroid { get; internal set; }
        public float distance { get; internal set; }
        public float fraction { get; internal set; }
        public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }
}
