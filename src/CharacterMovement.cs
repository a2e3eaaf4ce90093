/*
 * Moves the character in a straight line to a target at a set speed, through a coroutine that
 * steps once per physics tick, and turns a child graphic as it goes. StartMoveTo stores the
 * target, restarts the coroutine and sends IsSitting, IsFlying and FlipX messages to other
 * components on the object. MoveDone is false while a move runs and true once it ends.
 */
using UnityEngine;
using System.Collections;

public class CharacterMovement : MonoBehaviour 
{
	private Transform myTransform;
	public bool CancelMovement;
	public Vector3 targetLocation;
	private Vector3 startPosition;
	private Rigidbody myRigidBody;
	private GameObject localImage;

	public float newSpeed;
	public float maxSpeed = 0.05f;

	private float timer;

	float timeStamp;
	float timeToTravel; 
	public bool MoveDone = true;

	Vector3 oldPosition;

	private float currentSpeed = 1;
	private float flightMagnitude = 10f;
	private float fracComplete;

	//smoothdamp extras;
	private float journeyTime = 1.0F;
	private float startTime;
	private Vector3 velocity = Vector3.zero;

	void Awake()
	{
		myTransform = transform;
		myRigidBody = GetComponent<Rigidbody> ();
		// Needs a Character component on the same object; its graphic is what SetRotation turns.
		localImage = GetComponent<Character> ().graphic;
	}

	public void StartMoveTo(Vector3 target)
	{
		// Stopping all coroutines first keeps only one Moveto running; a target equal to the
		// current position just ends movement and reports not flying.
		if (target != myTransform.position) {
			SendMessage ("IsSitting", false);
			targetLocation = target;
			StopAllCoroutines ();
			StartCoroutine ("Moveto");
			SendMessage ("IsFlying", true);
		}
		else {
			StopAllCoroutines ();
			MoveDone = true;
			SendMessage ("IsFlying", false);
		}
	}

	public void StartMoveTo(GameObject target)
	{
		if (target.transform.position != myTransform.position) {
			SendMessage ("IsSitting", false);

			targetLocation = target.transform.position;
			StopAllCoroutines ();
			StartCoroutine ("Moveto");
			gameObject.SendMessage ("IsFlying", true);
		}
		else {
			StopAllCoroutines ();
			MoveDone = true;
			gameObject.SendMessage ("IsFlying", false);
		}
	}

	IEnumerator Moveto() 
	{
		timer = 0;
		startPosition = myTransform.position;
		MoveDone = false;

		var difX = targetLocation.x - startPosition.x;

		// A target to the right sets FlipX false; equal or smaller x counts as left and flips.
		if (difX > 0)
			SendMessage ("FlipX", false);
		else
			SendMessage ("FlipX", true);

		startTime = Time.time;

		GetJourneyTime ();

		// Vector3 inequality is approximate, and the Lerp factor clamps at 1, landing exactly on
		// the target, which ends the loop.
		while(!areWeThere())
		{
			StepTo (targetLocation);
			yield return new WaitForFixedUpdate();
		} 
		MoveDone = true;
		yield return null;
	}



	private bool areWeThere()
	{
		if(myTransform.position != targetLocation)
		{ 
			return false;
		} 

		return true;
	}

	private void StepTo(Vector3 target)
	{
		timer += Time.deltaTime;
		var newPos = Vector3.zero;
		var dif = Vector3.zero;
		var dirToTarget = target - myTransform.position;

		timeStamp = Time.time;
		timeToTravel = journeyTime;

		newSpeed = maxSpeed * currentSpeed;

		//and then it needs to move towards the corner of the vector3 target so it avoids clipping through;

		if (!AreWeAtNewLocation (1.0f)) {
			newPos = MoveCharacterStraight ();
		} else {
			newPos = target;
		}

		//straight
		newPos = MoveCharacterStraight ();

		transform.position = newPos;
		SetRotation (target);

	}

	//journeytime will be based on the distance and speed.
	private Vector3 MoveCharacterCurve(){
		var returnVal = Vector3.zero;

		oldPosition = transform.position;
		// The arc height subtracted uses fracComplete from the previous call, before it is updated
		// below, so it removes the height added last time.
		oldPosition.y = oldPosition.y - Mathf.Abs(flightMagnitude * Mathf.Sin (1.0f * fracComplete));
		
		fracComplete = (Time.time - startTime) / journeyTime;

		//flight height, is based on positions;
		var flightHeight = Mathf.Abs(flightMagnitude * Mathf.Sin (fracComplete));

		//find new vector pos, using smoothdamp;
		returnVal = Vector3.SmoothDamp(oldPosition, targetLocation, ref velocity, journeyTime);

		//add flight height on top;
		returnVal.y += flightHeight;

		return returnVal;
	}

	private Vector3 MoveCharacterStraight(){
		var returnVal = Vector3.zero;

		oldPosition = transform.position;

		// For example, a 2-unit move at maxSpeed 0.05 and CurrentSpeed 1 has a travel time of 2 /
		// 0.05 = 40 seconds, so after 10 seconds the character is 0.5 units along.
		returnVal = Vector3.Lerp(startPosition, targetLocation, timer/timeToTravel);

		return returnVal;
	}

	public float CurrentSpeed {
		get {
			return currentSpeed;
		}
		set {
			// Clamped to 0.25 through 2, so 5 becomes 2 and 0 becomes 0.25; the speed factor never
			// reaches zero.
			currentSpeed = Mathf.Clamp (value, 0.25f, 2f);
		}
	}

	void GetJourneyTime(){
		var currentDist = (targetLocation - startPosition).magnitude;
		journeyTime = currentDist / (maxSpeed * currentSpeed);
	}

	private bool AreWeAtNewLocation(float precision)
	{
		var dif = targetLocation - transform.position;
		if (Mathf.Abs (dif.y) < precision && Mathf.Abs(dif.x) < precision && Mathf.Abs(dif.z) < precision) {
			return true;
		}
		return false;
	}

	private void SetRotation(Vector3 target)
	{
		localImage.transform.LookAt (target);

		// The graphic ends with this object's yaw only, its pitch and roll zeroed.
		Vector3 eulerAngles = transform.rotation.eulerAngles;
		eulerAngles.x = 0;
		eulerAngles.z = 0;
		localImage.transform.rotation = Quaternion.Euler(eulerAngles);
	}






	/// <summary>
	/// Adds bending times sin(t·π), which is 0 at both ends and 1 halfway, so the path bows one
	/// unit upward at its midpoint.
	/// </summary>
	IEnumerator difMove() {
		float timeStamp = Time.time;

		float timeToTravel = journeyTime;
		Vector3 bending = Vector3.up;
		while (Time.time < timeStamp + timeToTravel) {
			Vector3 currentPos = Vector3.Lerp(oldPosition, targetLocation, (Time.time - timeStamp) / timeToTravel);
			//this creates the arch;
			currentPos.x += bending.x * Mathf.Sin (Mathf.Clamp01 ((Time.time - timeStamp) / timeToTravel) * Mathf.PI);
			currentPos.y += bending.y * Mathf.Sin (Mathf.Clamp01 ((Time.time - timeStamp) / timeToTravel) * Mathf.PI);
			currentPos.z += bending.z * Mathf.Sin (Mathf.Clamp01 ((Time.time - timeStamp) / timeToTravel) * Mathf.PI);
			transform.position = currentPos;
			yield return 0;
		}
	}
}
