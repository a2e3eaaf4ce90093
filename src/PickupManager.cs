using UnityEngine;

/// <summary>
/// Parent of the collectables that belong to one quest: shows, hides and resets them together.
/// </summary>
public class PickupManager : MonoBehaviour
{
    public void SetChildrenActive()
    {
        SetChildren(true);
    }

    public void SetChildrenInActive()
    {
        SetChildren(false);
    }

    void SetChildren(bool _active)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(_active);
        }
    }

    /// <summary>
    /// Hidden collectables are reset too.
    /// </summary>
    public void ResetAllCollectables()
    {
        Collectable[] _collectables = GetComponentsInChildren<Collectable>(true);
        for (int i = 0; i < _collectables.Length; i++)
        {
            _collectables[i].ResetCollectable();
        }
    }
}
