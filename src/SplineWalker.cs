/*
 * Moves this object along the spline, one pass every duration seconds, then stops, wraps or turns
 * back by mode, optionally facing along the curve.
 */
using UnityEngine;

public class SplineWalker : MonoBehaviour
{
	public BezierSpline spline;
	public float duration;
	public bool lookForward;
	public SplineWalkerMode mode;
	float progress;
	bool goingForward = true;

	void Update()
	{
		if (goingForward)
		{
			progress += Time.deltaTime / duration;
			if (progress > 1f)
			{
				if (mode == SplineWalkerMode.Once)
				{
					progress = 1f;
				}
				else if (mode == SplineWalkerMode.Loop)
				{
					progress -= 1f;
				}
				else
				{
					// Any other mode reflects the overshoot, so 1.05 becomes 0.95 heading back;
					// going below zero reflects it forward again.
					progress = 2f - progress;
					goingForward = false;
				}
			}
		}
		else
		{
			progress -= Time.deltaTime / duration;
			if (progress < 0f)
			{
				progress = -progress;
				goingForward = true;
			}
		}
		Vector3 position = spline.GetPoint(progress);
		transform.localPosition = position;
		if (lookForward)
		{
			transform.LookAt(position + spline.GetDirection(progress));
		}
	}
}
