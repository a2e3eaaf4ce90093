/*
 * Reports its prompt type to the Tutorial above it on the first player entry, then disables its
 * own collider so it fires once.
 */
using UnityEngine;

public class TutorialTrigger : MonoBehaviour {

    public Tutorial.TutorialColl type;
    private Tutorial tutorial;
    Collider2D localCollider;

    void Awake() {
        tutorial = GetComponentInParent<Tutorial>();
        localCollider = GetComponent<Collider2D>();
    }

    void OnTriggerEnter2D (Collider2D coll) {
        if (coll.CompareTag("Player")) {
            tutorial.ColliderTriggered(type);
            localCollider.enabled = false;
        }

    }
}
