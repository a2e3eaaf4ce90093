/*
 * Shows or hides the GameObject of the referenced SpriteRenderer through CollectableActive.
 */
using UnityEngine;

public class CollectableObject : MonoBehaviour {


    public bool CollectableActive
    {
        get { return Collectable.gameObject.activeSelf; }
        set { Collectable.gameObject.SetActive(value); }
    }

    public SpriteRenderer Collectable;
}
