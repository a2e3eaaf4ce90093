using UnityEngine;

/// <summary>
/// Bursts the parent bubble when a collider tagged Player touches this collider.
/// </summary>
public class CollisionTrigger : MonoBehaviour {

    GP_ToxicBubble bubble;

	// Use this for initialization
	void Start () {
        bubble = GetComponentInParent<GP_ToxicBubble>();
	}

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Without a GP_ToxicBubble parent, contacts are ignored.
        if(collision.collider.CompareTag("Player") && bubble != null)
        {
            bubble.SwitchState(GP_ToxicBubble.States.Exploded);
        }
    }
}
