/*
 * Applies per-step forces and rotation to a 2D rigidbody for a flying character, driven by a
 * FlightControlled component and the game manager's touch state and move direction. AddForce
 * resets its accumulators on each call. Unless the character is landed, it pushes along the move
 * direction while the screen is touched and pulls downward otherwise. Rotate clears angular
 * velocity and writes the body's rotation directly, turning it toward the move direction, wrapping
 * into the -180..180 range and easing toward LandAngle near ground on a wall contact with a zero
 * hit vector. GetRotationValue returns the angle from the latest Rotate call.
 */
using UnityEngine;

public class CharacterForce_absolute : MonoBehaviour, IForce {
    //my variables

    private FlightControlled flightControl;
    private Rigidbody2D RB2d;
    /// <summary>
    /// RB2d is not assigned in Awake, so it must be set through this property before AddForce or
    /// Rotate run.
    /// </summary>
    public Rigidbody2D rigidBody2D { get { return RB2d; } set { RB2d = value; } }
    private Vector2 AbsoluteForce = Vector2.zero;
    private Vector2 RelativeForce = Vector2.zero;
    private Vector2 SaltoAntiLockForce = Vector2.zero;
    public AnimationCurve RotateToGroundCurve;
    private float currentRotation;
    private float newAngle;
    private float AngleTimeStep;
    private float CurrentTimeStep;
    private float returnVel;
    private float oldDrag;

    private Vector3 locationToFlyTo;
    private bool arrivedAtLocation = false;
    private bool flyToLocationEnabled = false;

    private ISpecial characterSpecial;
    private float angleRot;
    private float LandAngle;
    /// <summary>
    /// Starting up force for AddUpForce_DecreaseOverPressTime, faded to zero over the first quarter
    /// second of a press.
    /// </summary>
    private float upBounce = 4000;
    #region Initialisation
    void Awake()
    {
        flightControl = GetComponent<FlightControlled>();
        characterSpecial = GetComponent<ISpecial>();
    }
    #endregion

    #region IFlightInterface
    public void BounceForce(Vector2 _force)
    {
  
    }
    #endregion
    #region ApplyForce

    public void AddForce()
    {
        // Accumulators are zeroed on each call, so forces from a previous step never carry over.
        AbsoluteForce = Vector2.zero;
        RelativeForce = Vector2.zero;
        SaltoAntiLockForce = Vector2.zero;

        // While landed AbsoluteForce stays zero, so the AddForce call below adds nothing.
        if (flightControl.flightState != FlightControlled.Flight_States.Landed)
        {
            if (GameManager.gameManager.IsTouched){
                AbsoluteForce += AddAbsoluteForce();
            }
            else
            {
                AbsoluteForce += AddFallForce();
            }
        }

        RB2d.AddForce(AbsoluteForce, ForceMode2D.Force);

    }

    private Vector2 AddConstantForce()
    {
        float force = 100;
        return Vector2.right * force;
    }
    private Vector2 AddFallForce()
    {
        // Downward force grows with squared speed: drop speed 10 and velocity (3,4) give 10 + 25 =
        // 35, which becomes about 11.7 while the special is on.
        float force = flightControl.flightSettings.P_DropSpeed + RB2d.velocity.sqrMagnitude;
        if (flightControl.characterSpecial.IsOn)
        {
            force /= 3;
        }
        return -Vector2.up * force;
    }

    private Vector2 AddRelativeForce()
    {
        return Vector2.up * flightControl.flightSettings.S_inputforce_Y;
    }

    private Vector2 AddAbsoluteForce()
    {
        Vector2 _absoluteForce = Vector2.zero;
        _absoluteForce.y += flightControl.flightSettings.S_inputforce_Y;
        _absoluteForce.x += flightControl.flightSettings.S_inputforce_X;

        // Scales by moveDirection component by component: inputs X 20 and Y 30 with direction
        // (0.5, -1) give (10, -30).
        _absoluteForce.x = _absoluteForce.x * GameManager.gameManager.moveDirection.x;
        _absoluteForce.y = _absoluteForce.y * GameManager.gameManager.moveDirection.y;
        return _absoluteForce;
    }

    float AddUpForce_DecreaseOverPressTime()
    {
        if (
              (flightControl.CharacterDirection == Vector2.right && newAngle < 90) ||
              (flightControl.CharacterDirection == Vector2.left && newAngle > -90)
           )
        {
            if (flightControl.Input_PressTime < 0.25f)
            {
                // With t = press time × 4, t reaches 1 at 0.25 s. At 0.1 s this returns 4000 × 0.6
                // = 2400. It applies only while facing right below 90° or facing left above -90°.
                return Mathf.Lerp(upBounce, 0, flightControl.Input_PressTime * 4);

            }
        }
        return 0;
    }

    float AddForwardForce_IncreaseOverPressTime()
    {
            if (flightControl.Input_PressTime > .1f)
                return Mathf.Lerp(0, flightControl.flightSettings.S_inputforce_X, flightControl.Input_PressTime) ;
            return 0;
            
    }

    float AddForwardForce_DecreaseOverPressTime()
    {           
               // With t = press time × 3, this falls from the full X input to 5% of it by about
               // 0.33 s.
               return Mathf.Lerp(flightControl.flightSettings.S_inputforce_X * 1, flightControl.flightSettings.S_inputforce_X * .05f, flightControl.Input_PressTime*3);      
    }

    #endregion
    #region Control
    
    
    #region movement
    public void SwipeForward()
    {

    }
    public void SwipeBackwards()
    {

    }
    #endregion
    #region Special


    #endregion


    public void FlyToLocation(Vector3 location)
    {

    }

    #endregion
    #region Rotation
    public void Rotate()
    {
        SaltoAntiLockForce = Vector2.zero;

        // Clearing angular velocity keeps physics torque from fighting the angle written directly
        // below.
        RB2d.angularVelocity = 0;
        currentRotation = RB2d.rotation;
        newAngle = currentRotation;
        if (flightControl.flightState == FlightControlled.Flight_States.Launch)
            return;
        if (flightControl.flightState == FlightControlled.Flight_States.Landed)
        {
            RB2d.rotation = LandAngle;
            return;
        }

        // Rotation_OnDirection returns the gap between the current rotation and the move
        // direction's angle minus 90, so adding it lands exactly on that target. For direction
        // (1,0) the result is -90, which turns the body's up axis to face right.
        newAngle += Rotation_OnDirection();
        newAngle = AngleWrapAround(newAngle);
        if (flightControl.WallHit && !flightControl.InTunnel)
        {
            if(flightControl.WallHitVector == Vector2.zero)
            { 
                // The weight comes from RotateToGroundCurve evaluated at GroundDistance.
                newAngle = Mathf.Lerp(newAngle, LandAngle, RotateToGroundCurve.Evaluate(flightControl.GroundDistance));
            }
        }

        RB2d.rotation = newAngle;
    }

    /// <summary>
    /// Facing right, angles from Rotation_MaxAngle up to just below 90 become max - 1, and angles
    /// from 90 to 180 become 180. With max 60, 75 gives 59. The left case mirrors this, except that
    /// -90..-180 also becomes 180.
    /// </summary>
    private float RotationLimit(float angle)
    {
        if (flightControl.CharacterDirection == Vector2.right)
        {
            if (angle >= flightControl.flightSettings.Rotation_MaxAngle)
            {
                if (angle < 90)
                    angle = flightControl.flightSettings.Rotation_MaxAngle - 1;

            }
            if (angle >= 90 && angle <= 180)
            {
                angle = 180;
            }
        }
        else
        {
            if (angle <= -flightControl.flightSettings.Rotation_MaxAngle)
            {
                if (angle > -90)
                    angle = -flightControl.flightSettings.Rotation_MaxAngle + 1;

            }
            if (angle <= -90 && angle >= -180)
            {
                angle = 180;
            }
        }

        return angle;
    }
    private void RotationFall()
    {
        currentRotation = RB2d.rotation;
        newAngle = currentRotation;

        newAngle += Rotation_OnVelocity();
        newAngle = AngleWrapAround(newAngle);
        RB2d.rotation = newAngle;
    }

    private float Rotation_OnAngle()
    {
        float returnAngle = 0;

        AngleTimeStep = Time.deltaTime / flightControl.flightSettings.O_SaltoTime;

        // Maps -180..180 onto 0..1: -180 gives 0, 0 gives 0.5 and 180 gives 1.
        CurrentTimeStep = Mathf.Abs(newAngle + 180) / 360.0f;
        if (flightControl.IsTouched)
        {
            CurrentTimeStep = flightControl.flightSettings.R_rotateCurve.Evaluate(CurrentTimeStep);
            // Per-frame step is curve value × deltaTime / SaltoTime × 360, so a curve value of 1
            // turns a full circle in SaltoTime seconds.
            returnAngle = CurrentTimeStep * AngleTimeStep * 360.0f;
        }
        else
        {
            CurrentTimeStep = flightControl.flightSettings.R_rotateBackCurve.Evaluate(CurrentTimeStep);
            returnAngle = -1.0f * (CurrentTimeStep * AngleTimeStep * 360.0f);
        }

        // Multiplying by CharacterDirection.x mirrors the turn when facing left.
        return returnAngle * flightControl.CharacterDirection.x;
    }
    private float Rotation_OnVelocity()
    {
        // Subtracting 90 makes 0 mean straight up. Subtracting currentRotation turns the result
        // into a delta to add to the current angle.
        returnVel = Mathf.Atan2(RB2d.velocity.y, RB2d.velocity.x) * Mathf.Rad2Deg - 90 - currentRotation;
        return returnVel * 1;
    }
    private float Rotation_OnDirection()
    {
        returnVel = Mathf.Atan2(GameManager.gameManager.moveDirection.y, GameManager.gameManager.moveDirection.x) * Mathf.Rad2Deg - 90 - currentRotation;
        return returnVel;
    }

    /// <summary>
    /// Wraps one turn past either end: 190 clamps to 180 with an excess of 10, flips to -180 and
    /// ends at -170. -190 ends at 170, and exactly 180 becomes -180.
    /// </summary>
    private float AngleWrapAround(float angle)
    {
        // Put in the same range
        float angleWrap = 0;
        float clampedAngle = Mathf.Clamp(angle, -180, 180);
        if (clampedAngle == 180)
        {
            angleWrap = angle - 180;
        }
        else if (clampedAngle == -180)
        {
            angleWrap = angle + 180;
        }
        if (clampedAngle >= 180)
        {
            clampedAngle = -180;
        }
        else if (clampedAngle <= -180)
        {
            clampedAngle = 180;
        }
        clampedAngle += angleWrap;

        return clampedAngle;
    }
    #endregion
    #region Misc
    public void FlipDirection()
    {
       
    }
    #endregion

    public float GetRotationValue()
    {
        return newAngle;
    }


}
