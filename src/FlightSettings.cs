using UnityEngine;

/// <summary>
/// One asset per character: the physics, thrust, rotation and fuel values that FlightControlled and
/// the IForce movers fly it with. CharacterInfo hands it to FlightControlled.
/// </summary>
[CreateAssetMenu]
public class FlightSettings : ScriptableObject {

    [Header("Physics")]
    public float P_Mass = 100f;
    public float P_LinearDrag = 1f;
    // Downward force while not thrusting, on top of gravity and the squared speed.
    public float P_DropSpeed = 250f;
    // Scales P_DropSpeed over the seconds since release, read over P_DropSpeedCurveTime.
    public AnimationCurve P_DropSpeedCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
    public float P_DropSpeedCurveTime = 1f;

    [Header("Input Force")]
    public float S_inputforce_X = 1500f;
    public float S_inputforce_Y = 1800f;

    [Header("Force")]
    public bool F_UseRelativeForce = true;
    public float F_RelativeForceIntensity = 1f;
    public bool F_UseAbsoluteForce = true;
    public float F_absoluteForceIntensity = 1f;
    public float F_MaxVelocity = 25f;

    [Header("Blend Relative to Absolute Over Time")]
    public bool UseBlendRelativeToAbsolute = true;
    public float BlendRelativeToAbsoluteTime = 1f;
    public AnimationCurve BlendRelativeToAbsoluteCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));

    [Header("Rotation")]
    [Range(0, 90)]
    public float Rotation_MaxAngle = 45f;
    // Turn speed over the angle mapped from -180..180 to 0..1: full while thrusting, back to upright after.
    public AnimationCurve R_rotateCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 1));
    public AnimationCurve R_rotateBackCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.5f, 0), new Keyframe(1, 1));
    public AnimationCurve R_rotateFromUpPosition = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
    public AnimationCurve R_rotatetoground_Curve = new AnimationCurve(new Keyframe(0.3f, 0), new Keyframe(1, 1));

    [Header("Other")]
    // Seconds for a full 360 turn.
    public float O_SaltoTime = 1f;
    // Squared speed: 400 is a speed of 20.
    public float O_LosePickupVelocity = 400f;
    public int O_MaxPickupCarryAmount = 3;

    [Header("Energy")]
    public bool E_useEnergy = true;
    // Seconds of thrust on a full tank.
    public float E_energy = 5f;
    public bool E_useRecharge = true;
    public float E_energyRechargeSpeed = 2.5f;
}
