using UnityEngine;

/// <summary>
/// One level piece; the pool reads its width, type and weight to place and pick it.
/// </summary>
public class PoolObject : MonoBehaviour
{
    public ObjectPool.LevelType levelType;                  // tells the type of object which can be used to seperate objects based on their level properties.

    [HideInInspector]
    public ObjectPool OwnerPool;                            // used to store the pool this bit was created at.
    [HideInInspector]
    public int ActiveLevel;                                 // used to confirm if it needs to be recycled; Cleanup

    public GameObject enabler;
    public GameObject disabler;

    [HideInInspector] public float Width = 1f;              // used to store the width of object.
    public int DropRate = 1;                                // the weight used when the pool picks an object by chance; higher is more common.

    private void Awake()
    {
        // Width is the x distance from enabler to disabler, so it must be refreshed after scaling
        // or moving those children.
        if (enabler != null & disabler != null)
        {
            Width = disabler.transform.position.x - enabler.transform.position.x;
        }
    }


    /// <summary>
    /// The 'recycle' event: once its disabler has left the camera's view on the left, the piece goes
    /// back to its pool, which lays the next piece at the end.
    /// </summary>
    private void Update()
    {
        if (disabler != null && Camera.main.WorldToViewportPoint(disabler.transform.position).x < 0f)
        {
            OwnerPool.RecycleObject(this);
        }
    }

    /// <summary>
    /// Recomputed on each reuse so placement sees the current positions.
    /// </summary>
    private void OnEnable()
    {
        if (enabler != null & disabler != null)
        {
            Width = disabler.transform.position.x - enabler.transform.position.x;
        }
    }
}
