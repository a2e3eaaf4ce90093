/*
 * Holds a character's setup data and drives its Spine skeleton. At Start it copies the character
 * name into pipData. ActivateCharacter plays the activation animation once and then loops idle.
 */
using UnityEngine;
using Spine.Unity;

public class Character : MonoBehaviour 
{
	public CharacterInfo characterInfo;

	[Header("stuffs")]
	public GameObject graphic;
	public int ID;
	public ParticleSystem particles;
    public FlightSettings flightSettings;
    public PipData pipData;

    #region Spine Variables
    SkeletonAnimation skeletonAnimation;
    public Spine.AnimationState spineAnimationState;
    public Spine.Skeleton skeleton;

    [SpineAnimation]
    public string activateAnimation;
    [SpineAnimation]
    public string idleAnimation;
    #endregion

    void Start()
    {
        PipConstructor();
    }

    public void ActivateCharacter()
    {
        // The skeleton is read from the graphic object here and not earlier, so this must run
        // before the Spine fields are used.
        skeletonAnimation = graphic.GetComponent<SkeletonAnimation>();
        spineAnimationState = skeletonAnimation.state;
        skeleton = skeletonAnimation.skeleton;

        skeletonAnimation.state.SetAnimation(0, activateAnimation, false);
        // Queued on the same track with zero delay, so idle loops as soon as the activation
        // animation ends.
        skeletonAnimation.state.AddAnimation(0, idleAnimation, true, 0f);
    }

    void PipConstructor()
    {
        // Setar as variaveis de pip ao iniciar
        pipData.name = this.characterInfo.CharacterName;
    }

	public void SelectCharacter()
	{
	}
}
