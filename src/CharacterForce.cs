/*
 * Applies flight forces and sets rotation on a Rigidbody2D from the state of a FlightControlled
 * component. AddForce picks between powered flight (no gravity, lift and forward push) and falling
 * (gravity, damping, extra drop force), then mirrors the x parts by facing direction. Rotate sets
 * the body angle from landing, salto, velocity or curve rules, then limits and wraps it. A salto
 * is a timed scripted rotation with drag doubled. An optional fuel store drains while used and
 * refills while not touched.
 */
using UnityEngine;


public class CharacterForce : MonoBehaviour, IForce {

	/// <summary>
	/// RB2d is assigned only through this setter, so it must be set before AddForce or Rotate runs.
	/// </summary>
	public Rigidbody2D rigidBody2D
	{
		get { return RB2d; }
		set { RB2d = value; }
	}

    public bool ActiveSalto;
    private Rigidbody2D RB2d;
    private FlightControlled flightControl;

    Vector2 AbsoluteForce = Vector2.zero;
    Vector2 RelativeForce = Vector2.zero;
    Vector2 SaltoAntiLockForce = Vector2.zero;

    public AnimationCurve RotateToGroundCurve;

    private float currentRotation;
    float newAngle;
    float AngleTimeStep;
    float CurrentTimeStep;

    public bool UseFuel_Module = false;
    public float TotalFuel = 100;
    public float FuelCost_Sec = 5;
    public float FuelRefill = 3;
    public float CurrentFuel = 100;

    private float upBounce = 4000;

    #region HyperJump
    float returnVel;
    float oldDrag;
    [HideInInspector]
    public bool isReadyToFinishSalto;

    float angleRot;
    float LandAngle;

    public bool isDoingSalto = false;
    float saltoDuration = 0.5f; //Sec    
    float tempSaltoDuration = 1; //Sec    
    float saltoStartTime = 0;
    float startAngle = 0;
    bool isStuck = false;
    #endregion

    ISpecial characterSpecial;

	void Awake(){
		 flightControl = GetComponent<FlightControlled>();
         characterSpecial = GetComponent<ISpecial>();
    }
		    
	public void BounceForce(Vector2 _force){
	}
	
	public void AddForce(){
		AbsoluteForce = Vector2.zero;
		RelativeForce = Vector2.zero;
		SaltoAntiLockForce = Vector2.zero;
		
		// When landed no force is added beyond the zero vectors.
		if(flightControl.flightState != FlightControlled.Flight_States.Landed) 
		{
			if(flightControl.IsTouched ||isDoingSalto)
			{
				RB2d.gravityScale = 0f;

                // Lift is applied in body space, so it follows the current rotation.
                RelativeForce += AddRelativeForce();
				if(!isDoingSalto) 
				{
					AbsoluteForce += AddAbsoluteForce();
				}

				if(flightControl.WallHit) isStuck = true;
			}
			else
			{
				RB2d.gravityScale = 1f;

				if(flightControl.IsTouched == false) ChargeFuel();

				// Falling damps velocity by half its value as a relative force each call.
				RelativeForce += RB2d.velocity * -0.5f;
				AbsoluteForce += AddFallForce();
			}

		}

		// Forces are built for facing right; multiplying x by the direction (±1) mirrors them for
		// facing left.
		AbsoluteForce.x = AbsoluteForce.x * flightControl.CharacterDirection.x;
		RelativeForce.x = RelativeForce.x * flightControl.CharacterDirection.x;
		
		if(!isDoingSalto) AbsoluteForce += SaltoAntiLockForce;
		
		RB2d.AddForce(AbsoluteForce);
		RB2d.AddRelativeForce(RelativeForce);
    }
	
	Vector2 AddConstantForce(){
		float force = 100f ;
		return Vector2.right * force;
	}

	Vector2 AddFallForce(){
		// Drop force grows with speed squared. With P_DropSpeed 10 and velocity (3,4): 10 + 25 =
		// 35, or about 11.7 while the special is on.
		float dragFall = flightControl.flightSettings.P_DropSpeed + RB2d.velocity.sqrMagnitude;
        if (flightControl.characterSpecial.IsOn)
        {
            dragFall /= 3;
        }
        return -Vector2.up * dragFall ;

	}

	Vector2 AddRelativeForce(){
		return Vector2.up * flightControl.flightSettings.S_inputforce_Y;
	}

	Vector2 AddAbsoluteForce(){
		Vector2 _absoluteForce = new Vector2(0,0); 

		_absoluteForce += Vector2.right * flightControl.flightSettings.S_inputforce_X;
        if (!flightControl.InTunnel)
        {
            _absoluteForce += Vector2.up * AddUpForce_DecreaseOverPressTime();
        }

		return _absoluteForce;
    }

	float AddUpForce_DecreaseOverPressTime(){
		// Reads newAngle as last stored by Rotate or RotationFall. A tap-boost runs only while the
		// nose is not past vertical for the facing side and the press is under 0.25 s; at 0.1 s, t
		// = 0.4 gives 2400 of the 4000.
		if((flightControl.CharacterDirection == Vector2.right && newAngle < 90f) || (flightControl.CharacterDirection == Vector2.left && newAngle > -90f))
			if(flightControl.Input_PressTime < 0.25f) return Mathf.Lerp(upBounce, 0, flightControl.Input_PressTime*4);
		return 0;
	}
	float AddForwardForce_IncreaseOverPressTime(){
		// Past 0.1 s of pressing, forward force rises from 0 to S_inputforce_X over the first
		// second (Lerp clamps t at 1).
		if(flightControl.Input_PressTime > 0.1f) return Mathf.Lerp(0, flightControl.flightSettings.S_inputforce_X, flightControl.Input_PressTime);
		return 0;
	}

	float AddForwardForce_DecreaseOverPressTime(){
		// Starts at full forward force and falls to 5% once the press reaches a third of a second.
		return Mathf.Lerp(flightControl.flightSettings.S_inputforce_X*1f, flightControl.flightSettings.S_inputforce_X*0.05f , flightControl.Input_PressTime*3);
	}

    public void SwipeForward(){
    }
    
    public void SwipeBackwards(){        
        if(isDoingSalto == false)
        {
            StartSalto();
        }
    }

    public void FlyToLocation(Vector3 location){

    }


	/// <summary>
	/// Angular velocity is zeroed each call so the rotation is only what this method sets.
	/// </summary>
	public void Rotate(){
		isStuck = false;
		SaltoAntiLockForce = Vector2.zero;
		RB2d.angularVelocity = 0f;
		
		currentRotation = RB2d.rotation;
		newAngle = currentRotation;

		// In the None state the rotation is left as physics set it.
		if(flightControl.flightState == FlightControlled.Flight_States.None) return;

		if(flightControl.flightState == FlightControlled.Flight_States.Landed){
			RB2d.rotation = LandAngle;
			return;
		}

		if(isDoingSalto) {
			newAngle = SaltoRotation();
		}

        else if (flightControl.characterSpecial.IsOn)
        {           
            newAngle += Rotation_OnVelocity();
        }
		else{		
			newAngle += Rotation_OnAngle();
		}
		
		// Limit runs before wrap, so limits see angles that may lie outside ±180 during a salto.
		newAngle = RotationLimit(newAngle);
		newAngle = AngleWrapAround(newAngle);
		if(flightControl.WallHit && !flightControl.InTunnel && flightControl.WallHitVector == Vector2.zero){
        }

		RB2d.rotation = newAngle;


	}

	float RotationLimit(float angle){
		// With saltos enabled but none running, facing right caps the nose just below
		// Rotation_MaxAngle and sends 90 to 180 to 180; facing left mirrors this, and 180 there
		// matches -180.
		if(ActiveSalto && !isDoingSalto){
			if(flightControl.CharacterDirection == Vector2.right){
				if(angle >= flightControl.flightSettings.Rotation_MaxAngle && angle < 90f) angle = flightControl.flightSettings.Rotation_MaxAngle -1;
				if(angle >= 90f && angle <= 180f) angle = 180;
			}
			else{
				if(angle <= -flightControl.flightSettings.Rotation_MaxAngle && angle > -90f) angle = -flightControl.flightSettings.Rotation_MaxAngle +1;
				if(angle <= -90f && angle >= -180f) angle = 180;
			}
		}

		return angle;
	}

	void RotationFall(){
		currentRotation = RB2d.rotation;
		newAngle = currentRotation;
		newAngle += Rotation_OnVelocity();
		newAngle = AngleWrapAround(newAngle);
		RB2d.rotation = newAngle;
	}

	/// <summary>
	/// Advances the salto clock and ends the salto once it reaches saltoDuration. Facing right from
	/// startAngle 0 the angle goes 0, 135, 270 at t = 0, 0.5, 1; facing left it goes to -270. Lerp
	/// clamps at the end.
	/// </summary>
	float SaltoRotation(){
		saltoStartTime += Time.deltaTime;
		if(saltoStartTime >= saltoDuration) FinishSalto();
		
		float angle = 0;
		if(flightControl.CharacterDirection == Vector2.right) angle = Mathf.Lerp((180+startAngle),450, saltoStartTime/saltoDuration)-180;
		else angle = Mathf.Lerp((-180+startAngle),-450, saltoStartTime/saltoDuration)+180;

		return angle;
	}

	float Rotation_OnAngle(){ 
		float angle = 0;

		// AngleTimeStep is this frame's share of a full turn; CurrentTimeStep maps the angle from
		// -180..180 onto 0..1 for the curve lookup.
		AngleTimeStep = Time.deltaTime / flightControl.flightSettings.O_SaltoTime;
		CurrentTimeStep = Mathf.Abs(newAngle+180)/360;

		if(flightControl.IsTouched)
		{
			CurrentTimeStep = flightControl.flightSettings.R_rotateCurve.Evaluate(CurrentTimeStep);

			// With O_SaltoTime 1, deltaTime 0.02 and curve value c, the step is 7.2c degrees,
			// positive while touched and negative otherwise, then signed by facing.
			angle = CurrentTimeStep * AngleTimeStep * 360f;
		}
		else{	
			CurrentTimeStep = flightControl.flightSettings.R_rotateBackCurve.Evaluate(CurrentTimeStep);
			angle = (-1) * (CurrentTimeStep * AngleTimeStep * 360f);
		}

		return angle * flightControl.CharacterDirection.x;
	}

	float Rotation_OnVelocity(){

		if(flightControl.CharacterDirection == Vector2.right){
			// Returns an offset rather than an angle: added to currentRotation it lands on the
			// velocity heading minus 90 (facing right) or minus heading minus 90 (facing left).
			// Velocity (1,0) facing right gives -90.
			returnVel = Mathf.Atan2(RB2d.velocity.y, RB2d.velocity.x) * Mathf.Rad2Deg - 90-currentRotation;
		}
		else returnVel = Mathf.Atan2(RB2d.velocity.y, RB2d.velocity.x) * Mathf.Rad2Deg +90+currentRotation;

		return returnVel * flightControl.CharacterDirection.x;
	}

	/// <summary>
	/// Handles a single wrap past ±180: 270 clamps to 180 with fix 90 and becomes -90; -200 becomes
	/// 160. Exactly 180 becomes -180.
	/// </summary>
	float AngleWrapAround(float angle){
		
		float fix = 0f;
		float clampAngle = Mathf.Clamp(angle, -180, 180);

		if(clampAngle == 180){			
			fix = angle - 180;
		}
		else if(clampAngle == -180){			
			fix = angle + 180;
		}

		if(clampAngle >= 180) clampAngle = -180;
		else if(clampAngle <= -180) clampAngle = 180;

		clampAngle += fix;
		return clampAngle;
	}

	public void FlipDirection(){
	}

	public void StartSalto(){
		startAngle = RB2d.rotation;
		saltoStartTime = 0;
		// Drag is saved and doubled only when no salto is running, so a restart keeps the original
		// value for FinishSalto to restore.
		if(!isDoingSalto) 
		{
			oldDrag = RB2d.drag;
			RB2d.drag = RB2d.drag*2;
		}
		flightControl.IsDoingSalto = true;
		isDoingSalto = true;
	}

	void FinishSalto(){
		flightControl.IsDoingSalto = false;
		isDoingSalto = false;
		RB2d.drag = oldDrag;
	}

	bool HasFuel(){
		if(CurrentFuel > 0) return true;
		return false;
	}

	bool UseFuel(){
		// With the module off, fuel is unlimited and the store is left unchanged.
		if(UseFuel_Module == false) return true;

		if(HasFuel())
		{
			// Drain is per second. With the defaults, 100 fuel at 5 per second lasts 20 seconds of
			// use; ChargeFuel refills at 3 per second up to TotalFuel.
			CurrentFuel -= FuelCost_Sec * Time.deltaTime;
			CurrentFuel = Mathf.Clamp(CurrentFuel, 0, TotalFuel);
			return true;
		}
		return false;
	}

	void ChargeFuel(){
		CurrentFuel += FuelRefill * Time.deltaTime;
		CurrentFuel = Mathf.Clamp(CurrentFuel, 0, TotalFuel);
	}

	public float GetRotationValue(){
		return newAngle;
	}

}
