/*
 * Slows global time while an obstacle that entered this trigger is near. The time scale follows
 * the distance to that one obstacle, and the warp ends once the scale reaches 1 or the obstacle is
 * destroyed.
 */
using UnityEngine;

//
// Time Warp 
// ### Use to slowdown time when im in danger
//

public class CloseCallTimeWarp : MonoBehaviour 
{
	float timeTarget; 
	float timeCurrent;
	float timeCounter;
	public float duration = 1f;

	float step;
	public float startAmount = 0.5f;

	private float timeNormal = 1f;

	private bool isActive = false;

	private float distance;

	private GameObject ActiveObject;

	private float newTimeScale;

	void OnTriggerEnter2D(Collider2D coll) 
	{
		if(coll.CompareTag("Obstacle") && !isActive)
		{
			ActiveObject = coll.gameObject;
			// Only one obstacle is tracked at a time; others entering during a warp are ignored.
			TimeReset();
			isActive = true;
		}
	}

	void Update()
	{
		// An obstacle destroyed while tracked ends the warp.
		if(isActive && ActiveObject == null) TimeReset();
		if(isActive)
		{
			distance = Vector3.Distance (transform.position, ActiveObject.transform.position);
			// At 8 units the game runs at normal speed. For example, 4 units gives 0.5, while 1
			// unit gives 0.125, which is clamped to 0.25. Time.timeScale affects the whole game.
			newTimeScale = distance/8;
			newTimeScale = Mathf.Clamp(newTimeScale, 0.25f,1f);

			Time.timeScale = newTimeScale;

			if(newTimeScale == 1f)
			{
				isActive = false;
				TimeReset();
			}
		}
	}

	void TimeReset()
	{
		StopAllCoroutines ();
		Time.timeScale = 1f;
		isActive = false;
	}
}
