/*
 * After every frame's updates, slides the main camera along z with the local character's speed,
 * between maxZoomOut behind its start depth and maxZoomIn ahead of it, eased by SmoothDamp.
 */
using UnityEngine;

public class SpeedZoom : MonoBehaviour
{
	float startZ;
	public float currentZ;
	public float maxZoomOut = 15;
	public float maxZoomIn = 5;
	public float maxSpeed = 5000f;
	public float minSpeed;

	float refVelocity;
	float smoothTime = 1;

	void Awake()
	{
		startZ = Camera.main.transform.position.z;
	}

	void GetVelocityPoint()
	{
		currentZ = Camera.main.transform.position.z;

		float sqrSpeed = GameManager.gameManager.localCharacter.RB2d.velocity.sqrMagnitude;
		// Squared speed is used, so a speed of about 70.7 reaches the full 5000; at 2500 with a
		// start of -10 the target is -15.
		float velocityPercentage = Mathf.Clamp(sqrSpeed / maxSpeed, 0, 1);
		float targetZoomPoint = Mathf.Lerp(startZ - maxZoomOut, startZ + maxZoomIn, velocityPercentage);
		currentZ = Mathf.SmoothDamp(currentZ, targetZoomPoint, ref refVelocity, smoothTime);

		Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, currentZ);
	}

	void LateUpdate()
	{
		GetVelocityPoint();
	}
}
