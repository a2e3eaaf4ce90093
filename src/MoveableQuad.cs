using UnityEngine;

/// <summary>
/// Carries only unused bending fields; it has no behaviour.
/// </summary>
public class MoveableQuad : MonoBehaviour
{
    private bool _isBending = false;
    private float _enterOffset = 0;
    private float _exitOffset = 0;
    private float offset;
    private float t;

    // Use this for initialization
    void Start()
    {
        
    }
    
    // Update is called once per frame
    void Update()
    {
    }
}
