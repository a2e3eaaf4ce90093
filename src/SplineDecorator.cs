/*
 * Places frequency rounds of the item prefabs at evenly spaced points along the attached spline,
 * parenting them here and optionally facing along the curve; ClearObjects destroys the previous
 * batch first.
 */
using UnityEngine;

[RequireComponent (typeof(BezierSpline))]
public class SplineDecorator : MonoBehaviour
{
	public BezierSpline spline;
	public int frequency;
	public bool lookForward;
	public Transform[] items;
	Transform[] createdObjects;
	void Awake()
	{

	}

	public void SpawnItems()
	{
		spline = GetComponent<BezierSpline>();
		ClearObjects();
		// Allocated before the guard, so when nothing is spawned the next ClearObjects finds an
		// empty array.
		createdObjects = new Transform[frequency * (items == null ? 0 : items.Length)];
		if (frequency <= 0 || items == null || items.Length == 0)
		{
			return;
		}
		float stepSize = frequency * items.Length;
		// A loop or a single item uses 1/n so no item lands on the start twice; otherwise 1/(n-1)
		// puts the last one at t=1, e.g. 2 rounds of 2 items give 0, 1/3, 2/3, 1.
		if (spline.Loop || stepSize == 1f)
		{
			stepSize = 1f / stepSize;
		}
		else
		{
			stepSize = 1f / (stepSize - 1f);
		}
		for (int i = 0, j = 0; i < frequency; i++)
		{
			for (int k = 0; k < items.Length; k++, j++)
			{
				Transform item = Instantiate(items[k]);
				Vector3 position = spline.GetPoint(j * stepSize);
				item.localPosition = position;

				if (lookForward)
				{
					item.LookAt(position + spline.GetDirection(j * stepSize));
				}
				item.parent = transform;
				createdObjects[j] = item;
			}
		}
	}

	public void ClearObjects()
	{
		if (createdObjects == null)
		{
			return;
		}
		for (int i = 0; i < createdObjects.Length; i++)
		{
			if (createdObjects[i] != null)
			{
				DestroyImmediate(createdObjects[i].gameObject);
			}
		}
	}
}
