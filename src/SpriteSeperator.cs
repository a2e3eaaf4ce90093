/*
 * At Awake, moves the object's sprite onto a new child. The child gets the same sprite, sorting
 * layer, order and color, is scaled by Size, and the original renderer is disabled, so only the
 * copy is drawn.
 */
using UnityEngine;

public class SpriteSeperator : MonoBehaviour
{
    public float Size = 1f;

    // Use this for initialization
    void Awake()
    {
        SpriteRenderer _spriteRenderer = GetComponent<SpriteRenderer>();

        if(_spriteRenderer != null)
        {
            GameObject _go = new GameObject();
            _go.transform.position = Vector3.zero;
            // With worldPositionStays false, the zero position is kept as a local value, so the
            // child sits on the parent's origin.
            _go.transform.SetParent(transform, false);
            _go.transform.localScale = new Vector3(Size, Size, Size);

            SpriteRenderer _newspriteRenderer = _go.AddComponent<SpriteRenderer>();
            _newspriteRenderer.sprite = _spriteRenderer.sprite;

            _newspriteRenderer.sortingLayerID = _spriteRenderer.sortingLayerID;
            _newspriteRenderer.sortingOrder = _spriteRenderer.sortingOrder;
            _newspriteRenderer.color = _spriteRenderer.color;

            _spriteRenderer.enabled = false;
        }
    }
}
