using UnityEngine;

/// <summary>
/// Reaches the RectTransform of any UI component, e.g. a Button, to tween it.
/// </summary>
public static class RectTransformExtensions
{
    public static RectTransform rectTransform(this Component component)
    {
        return component.transform as RectTransform;
    }
}
