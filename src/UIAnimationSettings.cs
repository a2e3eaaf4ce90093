/*
 * Asset holding open and close curves and durations behind read-only properties, matching the
 * values UIAnimation serializes on its component.
 */
using UnityEngine;

[CreateAssetMenu]
public class UIAnimationSettings : ScriptableObject
{
    [SerializeField]
    AnimationCurve openPanelCurve;
    [SerializeField]
    AnimationCurve closePanelCurve;
    /// <summary>
    /// Defaults of 0.5 s to open and 0.4 s to close apply until set in the inspector.
    /// </summary>
    [SerializeField]
    float OpenTime = 0.5f;
    [SerializeField]
    float Closetime = 0.4f;

    public float openTime
    {
        get { return OpenTime; }
    }

    public AnimationCurve OpenPanelCurve
    {
        get { return openPanelCurve; }
    }

    public float closeTime
    {
        get { return Closetime; }
    }

    public AnimationCurve ClosePanelCurve
    {
        get { return closePanelCurve; }
    }

}
