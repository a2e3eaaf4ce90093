using UnityEngine;

/// <summary>
/// Applies player and fall forces to the Rigidbody2D and sets its rotation from velocity; needs a
/// FlightControlled component on the same object.
/// </summary>
public class CharacterForce_absoluteForce : MonoBehaviour, IForce
{

	private FlightControlled flightControl;
	private Rigidbody2D RB2d;
	/// <summary>
	/// The gameObject's Rigidbody2D
	/// </summary>
	public Rigidbody2D rigidBody2D {
		get{ return RB2d;}
		set{ RB2d = value;}
	}

	public AnimationCurve RotateToGroundCurve;

//curve lerping based on time pressed;
	public bool UseAbsoluteForce = true;
	public float AbsoluteForceIntensity = 1.0f;
	private Vector2 AbsoluteForce = Vector2.zero;

	public bool UseRelativeForce;
	public float RelativeForceIntensity = 1.0f;
	private Vector2 RelativeForce = Vector2.zero;

	//for special;
	private Vector2 SaltoAntiLockForce = Vector2.zero;

	//for rotating up;
	private float currentRotation;
	private float newAngle;


	//for rotating;
	private float AngleTimeStep;
	private float CurrentTimeStep;
	private float returnVel;

	private float oldDrag;
	private float upBounce = 4000.0f;
	//for flying back to;
	private Vector3 locationToFlyTo;
	private bool arrivedAtLocation;
	private bool flyToLocationEnabled = false;

	//for maxSpeed;
	public float MaxVelocity = 3000.0f;

	private ISpecial characterSpecial;

	//velocity limit;
	private float currentSpeed;
	private float breakSpeed;
	private Vector2 normalisedVelocity;
	private Vector2 brakeVelocity;

	// OVER PRESS TIME
	[Header ("Blend Relative to Absolute Over Time")]
	public bool UseBlendRelativeToAbsolute = true;
	public float BlendRelativeToAbsoluteTimeToFull = 1.0f;
	public AnimationCurve RelativeToAbsoluteBlendingCurve;

	[Header ("Intensity Over Time")]
	public bool UseAddIntensityOverPressTime = true;
	public float IntensityMin = 0.1f;
	public float IntensityMax = 1.0f;
	public float IntensityTimeToFull = 1.0f;


	public float MaxAngleChange = 5.0f;

	private float angleRot;

	private void Awake ()
	{
		flightControl = GetComponent<FlightControlled> ();

		characterSpecial = GetComponent<ISpecial> ();
	}

	public void BounceForce (Vector2 _force)
	{
	}

	/// <summary>
	/// Forces are rebuilt from zero every call, so nothing carries over between physics steps.
	/// </summary>
	public void AddForce ()
	{
		AbsoluteForce = new Vector2 (0, 0);
		RelativeForce = new Vector2 (0, 0);
		SaltoAntiLockForce = new Vector2 (0, 0);

		// A landed character gets no input or fall force, only the speed limit below.
		if (flightControl.flightState != FlightControlled.Flight_States.Landed) {
			if (flightControl.IsTouched) {
				if (UseRelativeForce) {
					RelativeForce += AddRelativeForce () * RelativeForceIntensity;
				}
				if (UseAbsoluteForce) {
					AbsoluteForce += AddAbsoluteForce () * AbsoluteForceIntensity;
				}

				//blend between the two;
				if (UseBlendRelativeToAbsolute) {
					// The same blend factor t scales relative by 1-t and absolute by t, so at
					// t=0.25 relative keeps 75% and absolute 25%.
					RelativeForce = RelativeForce * (1 - BlendRelativeToAbsolute_OverPressTime ());
					AbsoluteForce = AbsoluteForce * BlendRelativeToAbsolute_OverPressTime ();
				}

			} else {
				//do auto drop still:;
				AbsoluteForce += AddFallForce ();
			}
		}

		//adjust x depending on direction character is facing;
		AbsoluteForce.x *= flightControl.CharacterDirection.x;
		RelativeForce.x *= flightControl.CharacterDirection.x;

//		velocity limit for absolute;
		currentSpeed = RB2d.velocity.magnitude;
		// Above MaxVelocity both forces shrink by MaxVelocity/speed; e.g. speed 4000 with max 3000
		// scales them by 0.75.
		if (currentSpeed > MaxVelocity) {
			breakSpeed = currentSpeed - MaxVelocity;
			normalisedVelocity = RB2d.velocity.normalized;
			brakeVelocity = normalisedVelocity * breakSpeed;

			AbsoluteForce *= MaxVelocity / currentSpeed;
			// The brake term is the overspeed along the velocity divided by 0.75, here 1000/0.75 ≈
			// 1333, and it is taken against the direction of travel.
			AbsoluteForce -= brakeVelocity / (MaxVelocity / currentSpeed);

			RelativeForce *= MaxVelocity / currentSpeed;
		}

		//add the forces;
		RB2d.AddForce (AbsoluteForce, ForceMode2D.Force);
		RB2d.AddRelativeForce (RelativeForce, ForceMode2D.Force);

	}

	/// <summary>
	/// Limit the velocity of the rb2d
	/// </summary>
	/// <returns>The velocity.</returns>
	void LimitVelocity ()
	{
		currentSpeed = RB2d.velocity.magnitude;

		//apply speed limit to the current speed;
		if (currentSpeed > MaxVelocity) {

			breakSpeed = currentSpeed - MaxVelocity;
			normalisedVelocity = RB2d.velocity.normalized;
			brakeVelocity = normalisedVelocity * breakSpeed;

			RB2d.AddForce (-brakeVelocity, ForceMode2D.Force);
		}
	}

	/// <summary>
	/// Adds the constant force in the direction (1,0) which is the character forward vector;
	/// </summary>
	/// <returns>The constant force.</returns>
	private Vector2 AddConstantForce ()
	{
		float returnFloat = 100.0F;
		return Vector2.right * returnFloat;
	}

	/// <summary>
	/// adds downward force to control force, to make character fall from the air;
	/// </summary>
	/// <returns>The fall force.</returns>
	private Vector2 AddFallForce ()
	{
		// Fall force grows with squared speed, so a fast character is pushed down much harder than
		// a slow one.
		var returnFloat = flightControl.flightSettings.P_DropSpeed + RB2d.velocity.sqrMagnitude;

		// While the special is on, the fall force is a third as strong.
		if (flightControl.characterSpecial.IsOn)
			returnFloat /= 3f;

		return -Vector2.up * returnFloat;
	}

	/// <summary>
	/// Adds the user controlled Force but in character relative vector, meaning that the added force is from the perspective of the character's forward vector, directly to the fron of the character;
	/// </summary>
	/// <returns>The relative force.</returns>
	private Vector2 AddRelativeForce ()
	{
		var returnVal = Vector2.up * flightControl.flightSettings.S_inputforce_Y;
		return returnVal;
	}
		
	/// <summary>
	/// Adds the user controlled Force in Global vector space, meaning that the added force is from the perspective of the world, not the character
	/// </summary>
	/// <returns>The absolute force.</returns>
	private Vector2 AddAbsoluteForce ()
	{
		var returnVal = new Vector2 (0, 0);

		//add direction based components;
		returnVal.y += flightControl.flightSettings.S_inputforce_Y;
		returnVal.x += flightControl.flightSettings.S_inputforce_X;

		return returnVal;
	}


	//CURVE BASED BEHAVIOUR;
	/// <summary>
	/// Blends the relative to absolute force
	/// </summary>
	/// <returns>The relative to absolute.</returns>
	private float BlendRelativeToAbsolute_OverPressTime ()
	{
		// Curve input runs 0..1 over BlendRelativeToAbsoluteTimeToFull seconds; past that the
		// blend stays at 1 (all absolute).
		if (flightControl.Input_PressTime < BlendRelativeToAbsoluteTimeToFull) {
			return RelativeToAbsoluteBlendingCurve.Evaluate (flightControl.Input_PressTime / BlendRelativeToAbsoluteTimeToFull);
		} else {
			return 1.0f;
		}
	}

	private float AddIntensity_IncreaseOverPressTime ()
	{
		// Lerp clamps its factor, so between IntensityTimeToFull and 2 seconds this holds at
		// IntensityMax, then drops to 0.
		if (flightControl.Input_PressTime < 2.0f)
			return Mathf.Lerp (IntensityMin, IntensityMax, flightControl.Input_PressTime / IntensityTimeToFull);
		
		return 0.0f;
	}

	private float AddUpForce_DecreaseOverPressTime ()
	{
		//check player direction, to get right value;
		if ((flightControl.CharacterDirection == Vector2.right && newAngle < 90) || (flightControl.CharacterDirection == Vector2.left && newAngle > -90)) {
			//now check angle to vector;
			if (flightControl.Input_PressTime < 0.25f)
				return Mathf.Lerp (upBounce, 0, flightControl.Input_PressTime * 4);
		}

		return 0.0f;

	}

	private float AddForwardForce_IncreaseOverPressTime ()
	{
		if (flightControl.Input_PressTime > 0.1f)
			return Mathf.Lerp (0.0f,
				flightControl.flightSettings.S_inputforce_X,
				flightControl.Input_PressTime);
		return 0.0f;
	}

	private float AddForwardForce_DecreaseOverPressTime ()
	{
		// Factor press time times 3 reaches 1 after about 0.33 s, leaving 5% of S_inputforce_X.
		return Mathf.Lerp (flightControl.flightSettings.S_inputforce_X * 1.0f, flightControl.flightSettings.S_inputforce_X * 0.05f, flightControl.Input_PressTime * 3.0f);
	}

	#region SWIPE

	public void SwipeForward ()
	{
	}

	public void SwipeBackwards ()
	{
	}
	#endregion

	#region FLY TO LOCATION

	/// <summary>
	/// Use Force to get to location u want;
	/// </summary>
	/// <param name="location">Location.</param>
	public void FlyToLocation (Vector3 location)
	{
		return;
	}

	#endregion


	#region ROTATION

	/// <summary>
	/// Angular velocity is zeroed each call so physics never spins the body; rotation is set
	/// directly instead.
	/// </summary>
	public void Rotate ()
	{
		SaltoAntiLockForce = new Vector2 (0, 0);

		//set any angular velocity to 0;
		RB2d.angularVelocity = 0;

		currentRotation = RB2d.rotation;
		newAngle = currentRotation;
		// AddedAngle is reset before the early returns so a landed or inactive character reports
		// no added angle.
		AddedAngle = 0;

		if (flightControl.flightState == FlightControlled.Flight_States.Inactive)
			return;

		if (flightControl.flightState == FlightControlled.Flight_States.Landed) {
			RB2d.rotation = LandAngle;
			return;
		}

		//multiple interaction behaviour;
		if (flightControl.IsTouched) {
			if (UseBlendRelativeToAbsolute) {
				// Blends salto rotation toward facing the velocity using the same press-time
				// factor as the force blend.
				AddedAngle += Mathf.Lerp (Rotation_OnAngle (), Rotation_OnVelocity (), BlendRelativeToAbsolute_OverPressTime ());
			} else {
				AddedAngle += Rotation_OnVelocity ();
			}
		}else {
			AddedAngle += Rotation_OnVelocity ();
		}

			

		newAngle += AddedAngle;
		newAngle = AngleWrapAround (newAngle);

		//if the character is touching the floor, use the normal of the wall to rotate the character
		//for now, use a curve;
		if (flightControl.WallHit && !flightControl.InTunnel && flightControl.WallHitVector == Vector2.zero) {
			newAngle = Mathf.Lerp (newAngle, LandAngle, RotateToGroundCurve.Evaluate (flightControl.GroundDistance));
		}

		RB2d.rotation = newAngle;
	}

	float RotationLimit (float angle)
	{
		if (flightControl.CharacterDirection == Vector2.right) {
			if (angle >= flightControl.flightSettings.Rotation_MaxAngle && angle < 90) {
				angle = flightControl.flightSettings.Rotation_MaxAngle - 1;
			}
			if (angle >= 90 && angle <= 180) {
				angle = 180;
			}
		} else {
			if (angle <= -flightControl.flightSettings.Rotation_MaxAngle && angle > -90) {
				angle = -flightControl.flightSettings.Rotation_MaxAngle + 1;
			}
			if (angle <= -90 && angle >= -180) {
				angle = 180;
			}
		}

		return angle;
	}

	void RotationFall ()
	{
		currentRotation = RB2d.rotation;
		newAngle = currentRotation;

		newAngle += Rotation_OnVelocity ();



		newAngle = AngleWrapAround (newAngle);

		RB2d.rotation = newAngle;
	}

	float Rotation_OnAngle ()
	{
		var returnVal = 0f;
		//you want to jump and turn the full 360 in set amount of time;
		AngleTimeStep = Time.deltaTime / flightControl.flightSettings.O_SaltoTime;
		// Maps the angle -180..180 onto 0..1 for the rotate curves, e.g. 0° gives 0.5.
		CurrentTimeStep = Mathf.Abs (newAngle + 180) / 360;

		if (flightControl.IsTouched) {
			//return to ground, speed depends on angle;
			CurrentTimeStep = flightControl.flightSettings.R_rotateCurve.Evaluate (CurrentTimeStep);
			// One full turn takes O_SaltoTime seconds at a curve value of 1, since each frame adds
			// deltaTime/O_SaltoTime of 360°.
			returnVal = CurrentTimeStep * AngleTimeStep * 360;	
		} else {
			CurrentTimeStep = flightControl.flightSettings.R_rotateBackCurve.Evaluate (CurrentTimeStep);
			returnVal = -1 * (CurrentTimeStep * AngleTimeStep * 360);
		}
		return returnVal * flightControl.CharacterDirection.x;
	}

	float Rotation_OnVelocity ()
	{
		// Rad2Deg converts radians to degrees; the -90 makes the character's up axis point along
		// its velocity, and the current rotation is subtracted to give a change.
		returnVel = Mathf.Atan2 (RB2d.velocity.y,
			RB2d.velocity.x) * Mathf.Rad2Deg - 90f - currentRotation;
		return returnVel;
	}

	float Rotation_OnDirection ()
	{
		returnVel = Mathf.Atan2 (GameManager.gameManager.moveDirection.y,
			GameManager.gameManager.moveDirection.x) * Mathf.Rad2Deg - 90f - currentRotation;
		return returnVel;
	}


	/// <summary>
	/// Maps an angle just past ±180 to the other side, e.g. 190 becomes -170 and -200 becomes 160;
	/// angles beyond ±540 are not brought into range.
	/// </summary>
	float AngleWrapAround (float angle)
	{
		var angleDif = 0f;
		var clampedAngle = Mathf.Clamp (angle, -180f, 180f);

		if (clampedAngle == 180f)
			angleDif = angle - 180f;
		else if (clampedAngle == -180f)
			angleDif = angle + 180f;

		if (clampedAngle >= 180f)
			clampedAngle = -180f;
		else if (clampedAngle <= -180f)
			clampedAngle = 180f;

		clampedAngle += angleDif;

		return clampedAngle;
	}

	private float LandAngle;
	private float AddedAngle;

	#endregion 

	public void FlipDirection(){
		

	 }

	public float GetRotationValue ()
	{
		return newAngle;
	}


}
