/*
 * Computes per-physics-step forces and a target angle for a flying character, driven by
 * FlightControlled input, touch state, energy and flight settings. AddForce builds a world-space
 * force and a body-local force and mirrors them by facing direction. It scales them down above max
 * velocity, adds a decaying bounce push and a push away from anticipation-ray hits, applies both,
 * then sets drag from ground proximity. BounceForce applies half of a hit at once and, for strong
 * hits, starts a one-second timer that AddForce drains by Time.fixedDeltaTime. Rotate computes an
 * angle into rotationValue rather than turning the body, and FlipModel mirrors the model's scale
 * when facing changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterForce_absolute2Finger : MonoBehaviour, IForce {
    //my variables

    private FlightControlled flightControl;
    private Rigidbody2D RB2d;
    public Rigidbody2D rigidBody2D { get { return RB2d; } set { RB2d = value; } }
    private Vector2 AbsoluteForce = Vector2.zero;
    private Vector2 RelativeForce = Vector2.zero;
    private Vector2 SaltoAntiLockForce = Vector2.zero;

    private float currentRotation;
    private float newAngle;
    private float AngleTimeStep;
    private float CurrentTimeStep;
    private float returnVel;
    private float oldDrag;
    private float currentSpeed;
    private float breakSpeed;
    private Vector2 normalisedVelocity;
    private Vector2 brakeVelocity;
    /// <summary>
    /// Starts at right, so FlipModel changes nothing on its first call unless the character faces
    /// left.
    /// </summary>
    private Vector2 previousDirection = Vector2.right;
    private Vector2 fwd = Vector2.right;

    private Vector3 locationToFlyTo;
    private bool arrivedAtLocation = false;
    private bool flyToLocationEnabled = false;
    /// <summary>
    /// Rotate reads this as its starting angle and writes the final angle back, so it carries the
    /// angle between calls. GetRotationValue returns it.
    /// </summary>
    public float rotationValue;

    private Vector3 intendedPosition;
    private ISpecial characterSpecial;


    private Vector2 returnAntiCollisionForceVector = Vector2.zero;
    public AnimationCurve AntiCollisionVectorCurve;

    /// <summary>
    /// Counts down from 1 to 0 after a strong bounce. 1 - timer is the elapsed fraction fed to the
    /// falloff curve.
    /// </summary>
    private float _bounceTimer;
    private Vector2 _bounceForce = Vector2.zero;
    public AnimationCurve _bounceforceFalloff;

    private float LandAngle;
    private float upBounce = 4000;
    private float AddedAngle = 0;
    private float previousRotation;
    public AnimationCurve RotateToVelocity_NoTouch;
    #region Initialisation
    void Awake()
    {
        flightControl = GetComponent<FlightControlled>();
        characterSpecial = GetComponent<ISpecial>();
    }
    #endregion

    #region ApplyForce

    Vector2 diff;
    bool flippedDirection = false;
    public void AddForce()
    {
        AbsoluteForce = Vector2.zero;
        RelativeForce = Vector2.zero;
        SaltoAntiLockForce = Vector2.zero;

        if (flightControl.flightState != FlightControlled.Flight_States.Landed)
        {
            
            // Thrust is applied only while touched with energy left. Otherwise the character
            // falls, and the fall is reduced while a bounce runs.
            if (flightControl.IsTouched && flightControl.currentEnergy > 0.0f)
            {
                if (flightControl.flightSettings.F_UseRelativeForce){
                    RelativeForce += AddRelativeForce() * flightControl.flightSettings.F_RelativeForceIntensity;
                }
                if (flightControl.flightSettings.F_UseAbsoluteForce)
                {
                    if(flightControl.UpForce)
                    {                  
                            // Up-force mode drops the horizontal part and boosts the vertical by
                            // 1.5: input (20, 30) at intensity 2 gives (0, 90).
                            Vector2 absForce = AddAbsoluteForce() * flightControl.flightSettings.F_absoluteForceIntensity;
                            absForce.x = 0;
                            absForce.y *= 1.5f;
                            AbsoluteForce += absForce;                 
                    }
                    else
                    {
                        AbsoluteForce += AddAbsoluteForce() * flightControl.flightSettings.F_absoluteForceIntensity;
                    }
                }

                if (flightControl.flightSettings.UseBlendRelativeToAbsolute)
                {
                    // With blend weight w, relative force is scaled by 1 - w and absolute force by
                    // w. Once press time passes BlendRelativeToAbsoluteTime, w is 1 and relative
                    // force vanishes.
                    RelativeForce = RelativeForce * (1 - BlendRelativeToAbsolute_OverPressTime());
                    AbsoluteForce = AbsoluteForce * (BlendRelativeToAbsolute_OverPressTime());
                }

                // Points 5 units from the position along the normalized input direction, mirrored
                // to the facing side. It is set only while thrusting.
                Vector3 target = new Vector3(flightControl.flightSettings.S_inputforce_X * flightControl.CharacterDirection.x, flightControl.flightSettings.S_inputforce_Y, 0);
                target = target.normalized;
                intendedPosition = transform.position + target * 5;
            }
            else if(_bounceTimer > 0)
            {
             
                // The fall is scaled by (1 - timer) × 0.75, so at timer 0.6 only 0.3 of it
                // applies.
                AbsoluteForce += AddFallForce() * ((1-_bounceTimer) * 0.75f);
            }
            else
            {               
                AbsoluteForce += AddFallForce();
            }
        }

        // X is mirrored after the whole build-up. Fall forces have zero x and are unaffected.
        AbsoluteForce.x = AbsoluteForce.x * flightControl.CharacterDirection.x;
        RelativeForce.x = RelativeForce.x * flightControl.CharacterDirection.x;

        currentSpeed = RB2d.velocity.magnitude;
        if(currentSpeed > flightControl.flightSettings.F_MaxVelocity)
        {
              
            // With max 20 and speed 25 the ratio is 0.8. Absolute and relative forces shrink to
            // 80%, and the 5-unit brake along the velocity is handled as noted below.
            breakSpeed = currentSpeed - flightControl.flightSettings.F_MaxVelocity;
            normalisedVelocity = RB2d.velocity.normalized;
            brakeVelocity = normalisedVelocity * breakSpeed;
        
            AbsoluteForce = AbsoluteForce * (flightControl.flightSettings.F_MaxVelocity / currentSpeed);
            // Dividing by the ratio multiplies the brake term by current over max, so it grows
            // quickly with overspeed; it is taken against the direction of travel.
            AbsoluteForce -= brakeVelocity/(flightControl.flightSettings.F_MaxVelocity / currentSpeed);
            RelativeForce = RelativeForce * (flightControl.flightSettings.F_MaxVelocity / currentSpeed); 
         }

        if (_bounceTimer > 0)
        {
            // The force is added before the timer drops, so the first step uses the curve at 0.
            AbsoluteForce += _bounceForce * _bounceforceFalloff.Evaluate(1-_bounceTimer);
            _bounceTimer -= Time.fixedDeltaTime;
        }
        else
            _bounceForce = Vector2.zero;
        // Added after the speed cap, so this push is never scaled down by it.
        AbsoluteForce += AddAntiCollisionForce();       
        RB2d.AddForce(AbsoluteForce, ForceMode2D.Force);
        // Applied in the body's local frame. Rotate only writes rotationValue, so the frame is
        // whatever rotation the body already has.
        RB2d.AddRelativeForce(RelativeForce, ForceMode2D.Force);

        if(flightControl.rayInfoBottom != null && flightControl.rayInfoBottom.HasImpact() &&    flightControl.rayInfoBottom.GetInverseDistancePercentage() < 1)
        { 

            // Near ground, drag = P_LinearDrag × clamp(inverse distance %, drag/2, drag). With
            // drag 0.5 and 0.4% the clamp keeps 0.4, giving 0.2.
            RB2d.drag =  flightControl.flightSettings.P_LinearDrag * Mathf.Clamp(flightControl.rayInfoBottom.GetInverseDistancePercentage(),  flightControl.flightSettings.P_LinearDrag / 2,  flightControl.flightSettings.P_LinearDrag);
        }
        else
        {
            RB2d.drag =  flightControl.flightSettings.P_LinearDrag;
        }
    }


    /// <summary>
    /// Brakes directly with a force equal to the overspeed along the velocity: speed 25 over max 20
    /// pushes back by 5.
    /// </summary>
    void LimitVelocity()
    {
        currentSpeed = RB2d.velocity.magnitude;
        if (currentSpeed > flightControl.flightSettings.F_MaxVelocity)
        {

            breakSpeed = currentSpeed - flightControl.flightSettings.F_MaxVelocity;
            normalisedVelocity = RB2d.velocity.normalized;
            brakeVelocity = normalisedVelocity * breakSpeed;
            RB2d.AddForce(-brakeVelocity, ForceMode2D.Force);
        }
    }

    private Vector2 AddConstantForce()
    {
        float force = 100;
        return Vector2.right * force;
    }
    private Vector2 AddFallForce()
    {
        // Drop speed 10 with curve value 0.5 plus squared speed 25 gives 30 downward, or 10 while
        // the special is on.
        float force =  flightControl.flightSettings.P_DropSpeed * flightControl.flightSettings.P_DropSpeedCurve.Evaluate(flightControl.Input_NoPressTime / flightControl.flightSettings.P_DropSpeedCurveTime)  + RB2d.velocity.sqrMagnitude;
        if (flightControl.characterSpecial.IsOn)
        {
            force /= 3;
        }
        return -Vector2.up * force;
    }

    private Vector2 AddRelativeForce()
    {
        fwd = Vector2.right;
        // Forward grows with ground distance: distance 0.5 and input Y 30 give (1.5, 30).
        fwd += fwd * flightControl.GroundDistance;

        fwd += Vector2.up *  flightControl.flightSettings.S_inputforce_Y;
        return fwd;
    }

    private Vector2 AddAbsoluteForce()
    {
        Vector2 _absoluteForce = Vector2.zero;
        _absoluteForce.y += flightControl.flightSettings.S_inputforce_Y;
        _absoluteForce.x += flightControl.flightSettings.S_inputforce_X;
        return _absoluteForce;
    }

    /// <summary>
    /// Averages each hitting ray's direction weighted by AntiCollisionVectorCurve, then scales by
    /// -1700 (about -1416.7 while touched). The negative sign pushes opposite the rays, away from
    /// what they hit.
    /// </summary>
    private Vector2 AddAntiCollisionForce()
    {
        returnAntiCollisionForceVector = Vector2.zero;
      
        List<RayInformation> rays = flightControl.animationAnticipation.GetRaysInformation();
        float forceMag = -1700;
        if (flightControl.IsTouched)
        {
            forceMag = forceMag / 1.2f;       
        }
        int hitRays = 0;
        for (int i = 0; i < rays.Count; i++)
        {
            if(rays[i].HasImpact())
            {
                returnAntiCollisionForceVector += rays[i].direction * AntiCollisionVectorCurve.Evaluate(rays[i].GetInverseDistancePercentage());
                hitRays++;
            }
        }
        // With no hits this returns zero, avoiding a divide by zero.
        if (hitRays > 0)
        {
            returnAntiCollisionForceVector /= hitRays;
            return returnAntiCollisionForceVector * forceMag;
        } 
        return Vector2.zero;
    }

    float BlendRelativeToAbsolute_OverPressTime()
    {
        // Press 0.2 with blend time 0.5 evaluates the curve at 0.4. From the blend time on the
        // result is 1.
        if (flightControl.Input_PressTime < flightControl.flightSettings.BlendRelativeToAbsoluteTime)
            return flightControl.flightSettings.BlendRelativeToAbsoluteCurve.Evaluate(flightControl.Input_PressTime / flightControl.flightSettings.BlendRelativeToAbsoluteTime);
        return 1;
    }
    #endregion
    #region Control
    #region IFlightInterface
    public void SwipeForward()
    {

    }
    public void SwipeBackwards()
    {

    }
    public void FlyToLocation(Vector3 location)
    {

    }

    #endregion
    #endregion
    #region Rotation

    #endregion
    #region Misc
    public void BounceForce(Vector2 _force)
    {
   
        // Half the hit is applied at once as an impulse. Hits below magnitude 5000 stop there.
        RB2d.AddForce(_force * 0.5f, ForceMode2D.Impulse); 
        if (_force.magnitude < 5000)
            return;
        if (_bounceForce != Vector2.zero)
        {
            // A running bounce is first decayed by its current falloff value, then the new force
            // is added and the timer restarts at 1.
            _bounceForce = _bounceForce * _bounceforceFalloff.Evaluate(1 - _bounceTimer);
        }
        _bounceForce += _force;
        _bounceTimer = 1;
    }

    public void FlipDirection()
    {
        FlipModel();
    }
    #endregion


    #region Rotation
    public void Rotate()
    {

        RB2d.angularVelocity = 0;
        AddedAngle = 0;

        currentRotation = rotationValue;
        newAngle = currentRotation;
        // In idle states the model shows LandAngle and the method returns without changing
        // rotationValue or previousRotation.
        if (flightControl.flightState == FlightControlled.Flight_States.Launch || flightControl.flightState == FlightControlled.Flight_States.Landed || flightControl.flightState == FlightControlled.Flight_States.wait ||
            flightControl.flightState == FlightControlled.Flight_States.DisabledNotKinematic)
        {
            flightControl.Model.transform.localRotation =  Quaternion.AngleAxis( LandAngle , Vector3.forward);
            return;
        }
        // On a facing change, FlipModel reloads currentRotation and newAngle from the model and
        // negates previousRotation, so the step limit continues in mirrored space.
        FlipModel();
        // Lerp clamps, so the squared speed over O_LosePickupVelocity is capped at 1.
        float normSpeed = Mathf.Lerp(0,1,RB2d.velocity.sqrMagnitude / flightControl.flightSettings.O_LosePickupVelocity );



        if (flightControl.IsTouched)
        {

             // Rotation_OnTime yields 0 in both branches, so while touched the target angle is 0.
             // The magnitude check keeps the smaller of the two magnitudes.
             newAngle = Rotation_OnTime(newAngle);
            
            if(Mathf.Abs(newAngle) > Mathf.Abs(currentRotation))
            {
                newAngle = currentRotation;
            }
        }
        else
        {
            newAngle = Rotation_OnVelocityCustomized(newAngle);
        }

       newAngle = AngleWrapAround(newAngle);
       newAngle = RotateToGround(newAngle);
        if (!flightControl.IsTouched)
        {
            // When untouched and slow, the angle is pulled toward LandAngle. At normSpeed 1 the
            // weight is whatever R_rotateFromUpPosition gives there.
            newAngle = Mathf.Lerp(LandAngle, newAngle, flightControl.flightSettings.R_rotateFromUpPosition.Evaluate(normSpeed));
        }

        newAngle = Rotation_RestrictAngle(newAngle);

        // Caps the change per call at 2.5° from the last result, so every path above reaches
        // rotationValue gradually.
        newAngle = Rotation_MaxRotationStep(previousRotation, newAngle);



        previousRotation = newAngle;
        rotationValue = newAngle;


    }
    private float Rotation_OnVelocityCustomized(float _angle)
    {
        // Subtracting 90 makes 0 mean moving straight up: velocity (1,0) gives -90.
        returnVel = Mathf.Atan2(RB2d.velocity.y, RB2d.velocity.x) * Mathf.Rad2Deg - 90;
        returnVel = AngleWrapAround(returnVel);
        // Moves from the current angle toward the velocity angle as untouched time grows, weighted
        // by RotateToVelocity_NoTouch.
        returnVel = Mathf.Lerp(_angle, returnVel, RotateToVelocity_NoTouch.Evaluate(flightControl.Input_NoPressTime));
        return returnVel ;
    }
    private float Rotation_OnTime(float _angle)
    {
        if (flightControl.Input_NoPressTime > 0)
        {
          
            returnVel = 0 * (1 - flightControl.Input_NoPressTime);
            returnVel = Mathf.Clamp(returnVel, -180, 180);
        }
        else
        {
            returnVel = 0 * (1 - flightControl.Input_NoPressTime);
            returnVel = Mathf.Clamp(returnVel, -180, 180);
        }       
        return returnVel;
    }


    #region IntentTargeting
    private float Rotation_OnIntention(float _angle)
    {

        // Moving right while facing left with a touch left of the character gives _angle - 100.
        // The opposite case gives +100.
        if (RB2d.velocity.x > 0)   // RotateToIntend
        {
            if (flightControl.CharacterDirection.x < 0 && flightControl.touchedLeftofChar)
            { 
                return _angle - 100;
            }
        }
        if (RB2d.velocity.x < 0)
        {
            if (flightControl.CharacterDirection.x > 0 && flightControl.touchedRightofChar)
            {
                return _angle + 100 ;
            }
        }
        return _angle;
    }

    #endregion
    #region Model Flip
    void FlipModel()
    {
        if (flightControl.CharacterDirection == Vector2.right && previousDirection != Vector2.right)
        {
            previousDirection = Vector2.right;
            flightControl.Model.transform.localScale = new Vector3(1, 1, 1);
            // Euler z is read in 0..360 and then negated and wrapped: a model at 30° yields -30.
            currentRotation = AngleWrapAround(-flightControl.Model.transform.localRotation.eulerAngles.z);
            newAngle = currentRotation;
            previousRotation = -previousRotation;
        }
        else if (flightControl.CharacterDirection == Vector2.left && previousDirection != Vector2.left)
        {
            previousDirection = Vector2.left;
            flightControl.Model.transform.localScale = new Vector3(-1, 1, 1);
            currentRotation = AngleWrapAround(-flightControl.Model.transform.localRotation.eulerAngles.z);
            newAngle = currentRotation;
            previousRotation = -previousRotation;
        }
            }
    #endregion
    #region LerpToGround
    float RotateToGround(float currentAngle)
    {
         if (flightControl.rayInfoBottom != null && flightControl.rayInfoBottom.HasImpact() && flightControl.rayInfoBottom.GetInverseDistancePercentage() < 1)
         {
             // Eases toward LandAngle only when the bottom ray hits within range.
             // R_rotatetoground_Curve sets the weight from the inverse distance percentage.
             return Mathf.Lerp(currentAngle, LandAngle, flightControl.flightSettings.R_rotatetoground_Curve.Evaluate(flightControl.rayInfoBottom.GetInverseDistancePercentage()));
         }
        
        return currentAngle;
    }
    #endregion

    private float Rotation_RestrictAngle(float angle)
    {
        if (flightControl.CharacterDirection == Vector2.right)
        {            
            // Facing right, angles between -max and 0 creep 1% of the way toward -max per call:
            // with max 60, -20 becomes -20.4. Positive angles below max jump to -1. The left case
            // mirrors this.
            if (angle > -flightControl.flightSettings.Rotation_MaxAngle && angle < 0)
            {
                float diff = -flightControl.flightSettings.Rotation_MaxAngle - angle;
                angle += diff * 0.01f;
            }
            else if (angle > 0 && angle < flightControl.flightSettings.Rotation_MaxAngle)
            {
                angle = -1;
            }
        }
        else
        {
            if (angle < flightControl.flightSettings.Rotation_MaxAngle && angle > 0)
            {
                float diff = flightControl.flightSettings.Rotation_MaxAngle - angle;
                angle += diff * 0.01f;
            }
            else if (angle < 0 && angle > -flightControl.flightSettings.Rotation_MaxAngle)
            {
                angle = 1;
            }
        }

        return angle;
    }


    private float Rotation_MaxRotationStep(float oldAngle, float angle)
    {
        float maxStep = 2.5f;
        // Old 10 and new 20 give 12.5; old 10 and new 0 give 7.5.
        if (angle > oldAngle + maxStep)
        {
            angle = oldAngle + maxStep;
            return angle;
        }
        if (angle < oldAngle - maxStep)
        {
            angle = oldAngle - maxStep;
            return angle;
        }

            return angle;
    }

    /// <summary>
    /// Shifts by 360 once: 190 gives -170 and -200 gives 160. An angle more than one turn past
    /// either end stays out of range.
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
        clampedAngle += angleWrap;

        if (clampedAngle >= 180)
        {
            clampedAngle -= 360;
        }
        else if (clampedAngle <= -180)
        {
            clampedAngle += 360;
        }
        return clampedAngle;
    }
    #endregion

    #region Interface
    public float GetRotationValue()
    {
        return rotationValue;
    }
    #endregion


    #region older
    private float Rotation_OnVelocity()
    {
        // Returns the change from currentRotation to the velocity angle rather than an absolute
        // angle.
        returnVel = Mathf.Atan2(RB2d.velocity.y, RB2d.velocity.x) * Mathf.Rad2Deg - 90 - currentRotation;
        return returnVel * 1;
    }
    private float Rotation_OnDirection()
    {
        returnVel = Mathf.Atan2(GameManager.gameManager.moveDirection.y, GameManager.gameManager.moveDirection.x) * Mathf.Rad2Deg - 90 - currentRotation;
        return returnVel;
    }
    #endregion
}
