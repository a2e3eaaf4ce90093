using UnityEngine;

/// <summary>
/// Bursts the parent bubble when a collider tagged Player touches this collider.
/// </summary>
public class CollisionTrigger : MonoBehaviour {

    ToxicBubble bubble;

	// Use this for initialization
	void Start () {
        bubble = GetComponentInParent<ToxicBubble>();
	}

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Without a ToxicBubble parent, contacts are ignored.
        if(collision.collider.CompareTag("Player") && bubble != null)
        {
            bubble.Triggered();
        }
    }
}
