using UnityEngine;

/// <summary>
/// Draws an arrow in the XY plane with Gizmos: the ray itself and two head lines at its tip.
/// </summary>
public static class DrawArrow
{
    public static void ForGizmo(Vector3 pos, Vector3 direction, float arrowHeadLength, float arrowHeadAngle)
    {
        Gizmos.DrawRay(pos, direction);

        // The head lines point back from the tip, turned arrowHeadAngle degrees to either side.
        Vector3 right = Quaternion.AngleAxis(180.0f + arrowHeadAngle, Vector3.forward) * direction.normalized;
        Vector3 left = Quaternion.AngleAxis(180.0f - arrowHeadAngle, Vector3.forward) * direction.normalized;
        Gizmos.DrawRay(pos + direction, right * arrowHeadLength);
        Gizmos.DrawRay(pos + direction, left * arrowHeadLength);
    }
}
