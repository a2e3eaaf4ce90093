/*
 * Overrides the rotation of a Spine skeleton's head, upper arms and upper legs from the parent
 * FlightControlled's orientation. Start looks up the bones by the names set in the inspector and
 * subscribes UpdateBones to UpdateLocal. Spine raises that event after the animation pose is
 * applied, so these rotations replace the animated ones for that frame. Bones change only while
 * the character is in flight and its special is off, and each body part can be switched off on its
 * own.
 */
using UnityEngine;
using Spine.Unity;

public class DynamicAnimation : MonoBehaviour {

    private SkeletonAnimation skeletonAnimation;
    private FlightControlled parentCharacter;

    //public variables
    public bool HeadAnimation = true;
    public float HeadAnimationOffset = -190.0f;

    public bool ArmAnimation = true;
    public float ArmAnimationOffset = 40.0f;

    public bool LegAnimation = true;
    public float LegAnimationOffset = 125.0f;


    private SkeletonBone bone;
    [SpineBone(dataField: "")]
    public string HeadBone;

    [SpineBone(dataField: "")]
    public string UpperArm_Back;
    [SpineBone(dataField: "")]
    public string UpperArm_Front;

    [SpineBone(dataField: "")]
    public string UpperLeg_Back;
    [SpineBone(dataField: "")]
    public string UpperLeg_Front;


    //Head
    private Spine.Bone Head_Bone;

    //Arms
    private Spine.Bone UpperArmBack_Bone;
    private Spine.Bone UpperArmFront_Bone;

    //Legs
    private Spine.Bone UpperLegBack_Bone;
    private Spine.Bone UpperLegFront_Bone;
    

    void Start()
    {
        parentCharacter = GetComponentInParent<FlightControlled>();
        var skeletonAnimation = GetComponent<SkeletonAnimation>();
        var s = skeletonAnimation.Skeleton;
        Head_Bone          = s.FindBone(HeadBone);
        UpperArmBack_Bone  = s.FindBone(UpperArm_Back);
        UpperArmFront_Bone = s.FindBone(UpperArm_Front);
        UpperLegBack_Bone  = s.FindBone(UpperLeg_Back);
        UpperLegFront_Bone = s.FindBone(UpperLeg_Front);
        skeletonAnimation.UpdateLocal += UpdateBones;
    }
    public Vector3 relative;
    public Vector3 parentRot;

    void UpdateBones(ISkeletonAnimation s)
    {
        // Outside flight or while the special is on, the bones keep their animated rotation.
        if (!parentCharacter.characterSpecial.IsOn && parentCharacter.flightState == FlightControlled.Flight_States.flight)
        {
            if (HeadAnimation)
            {
                UpdateHead();
            }

            if (ArmAnimation)
            {
                UpdateArms();
            }

            if (LegAnimation)
            {
                UpdateLegs();
            }
        }
    }

    void UpdateHead()
    { 
            relative         = transform.eulerAngles;
            parentRot        = parentCharacter.transform.eulerAngles;
            // Averages the two world Z angles, taken as -180..180, and turns the head by that
            // from its offset, kept within -360..0.
            float newRotAngle = (relative.z + parentRot.z)/2f;
            if (newRotAngle > 180f) newRotAngle -= 360f;
            // Example: Z angles 30 and 10 average 20 and give -170; 350 and 50 average 200, wrap
            // to -160 and give -350.
            newRotAngle       = Mathf.Clamp(newRotAngle + HeadAnimationOffset, -360f, 0f);
        
        Head_Bone.Rotation = newRotAngle;
    }

    void UpdateArms()
    {
        // The back arm follows a third of NewRotation and the front arm a larger share: at
        // NewRotation 30 they get 50 and 52 degrees.
        UpperArmBack_Bone.Rotation  = (parentCharacter.NewRotation / 3.0f) + ArmAnimationOffset;
        UpperArmFront_Bone.Rotation = (parentCharacter.NewRotation / 2.5f) + ArmAnimationOffset;
    }

    void UpdateLegs()
    {
        // Legs follow less of the body's turn than the arms: NewRotation 30 gives 132.5 for the
        // back leg and 134.375 for the front.
        UpperLegBack_Bone.Rotation  = (parentCharacter.NewRotation / 4.0f) + LegAnimationOffset;
        UpperLegFront_Bone.Rotation = (parentCharacter.NewRotation / 3.2f) + LegAnimationOffset;
    }


}
