using UnityEngine;

/// <summary>
/// Shows above a character the icon of the routine its Brain runs, hidden while it runs none.
/// </summary>
public class IconManager : MonoBehaviour
{
    public SpriteRenderer iconRenderer;
    /// <summary>
    /// One sprite per Routine.RoutineIcon, in the enum's order.
    /// </summary>
    public Sprite[] icons;

    private Brain _brain;

    void Awake()
    {
        _brain = GetComponentInParent<Brain>();
    }

    void LateUpdate()
    {
        if (_brain.activeRoutines.Count > 0 && _brain.activeRoutines[0] != null)
        {
            iconRenderer.enabled = true;
            iconRenderer.sprite = icons[(int)_brain.activeRoutines[0].routineIcon];
        }
        else
        {
            iconRenderer.enabled = false;
        }
    }
}
