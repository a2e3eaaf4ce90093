using UnityEngine;

/// <summary>
/// A chain of cubic Bezier curves in local space: each curve shares its last point with the next,
/// so points 0-3 make the first curve, 3-6 the second, and so on. t runs from 0 to 1 over the whole
/// spline, and results are in world space.
/// </summary>
public class BezierSpline : MonoBehaviour
{
	[SerializeField]
	private Vector3[] points;

	[SerializeField]
	private bool loop;

	public bool Loop
	{
		get { return loop; }
	}

	public int CurveCount
	{
		get { return (points.Length - 1) / 3; }
	}

	public Vector3 GetPoint(float t)
	{
		int i = CurveStart(ref t);
		return transform.TransformPoint(GetPoint(points[i], points[i + 1], points[i + 2], points[i + 3], t));
	}

	public Vector3 GetVelocity(float t)
	{
		int i = CurveStart(ref t);
		// Subtracting the position leaves the derivative turned and scaled by the transform only.
		return transform.TransformPoint(GetFirstDerivative(points[i], points[i + 1], points[i + 2], points[i + 3], t)) - transform.position;
	}

	public Vector3 GetDirection(float t)
	{
		return GetVelocity(t).normalized;
	}

	/// <summary>
	/// Turns t over the whole spline into the index of the curve's first point and t along that
	/// curve; t at or past 1 gives the end of the last curve.
	/// </summary>
	int CurveStart(ref float t)
	{
		int i;
		if (t >= 1f)
		{
			t = 1f;
			i = points.Length - 4;
		}
		else
		{
			t = Mathf.Clamp01(t) * CurveCount;
			i = (int)t;
			t -= i;
			i *= 3;
		}
		return i;
	}

	static Vector3 GetPoint(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
	{
		float oneMinusT = 1f - t;
		return oneMinusT * oneMinusT * oneMinusT * p0 +
			3f * oneMinusT * oneMinusT * t * p1 +
			3f * oneMinusT * t * t * p2 +
			t * t * t * p3;
	}

	static Vector3 GetFirstDerivative(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
	{
		float oneMinusT = 1f - t;
		return 3f * oneMinusT * oneMinusT * (p1 - p0) +
			6f * oneMinusT * t * (p2 - p1) +
			3f * t * t * (p3 - p2);
	}
}
