/*
 * Chooses a looping Spine animation on track 0 from four state flags. Each IsX setter changes one
 * flag and re-evaluates, so flags set earlier stay in effect. IsSelected clears every flag, which
 * falls through to idle. FlipX mirrors the skeleton horizontally.
 */
using UnityEngine;
using Spine.Unity;

public class CharacterAnimation : MonoBehaviour 
{
    private Animator animator; 

    #region Spine Variables
    SkeletonAnimation skeletonAnimation;
    public Spine.AnimationState spineAnimationState;
    public Spine.Skeleton skeleton;
    
    [SpineAnimation]
    public string sitAnimationName;    
    [SpineAnimation]
    public string flyAnimationName;    
    [SpineAnimation]
    public string flyCarryAnimationName;    
    [SpineAnimation]
    public string idleAnimationName;    
    [SpineAnimation]
    public string sleepAnimationName;
    #endregion
        
    bool isSitting = false;
    bool isFlying = false;
    bool isCarrying = false;
    bool isSleeping = false;
    
    void GetRefs()
    {
        skeletonAnimation = GetComponentInChildren<SkeletonAnimation>();
        spineAnimationState = skeletonAnimation.state;
        skeleton = skeletonAnimation.skeleton;        
    }

    void Start()
    {
        GetRefs();
       
	}

	public void FlipX(bool left)
	{
        if (left)
        {
            skeletonAnimation.skeleton.FlipX = true;            
        }
        else
        {
            skeletonAnimation.skeleton.FlipX = false;            
        }
	}
	     
    public void IsSitting(bool value)
    {
        isSitting = value;

        AnimationState();
    }

    public void IsFlying(bool value)
    {
        isFlying = value;

        AnimationState();
    }

	public void IsCarrying(bool value)
    {
		isCarrying = value;

        AnimationState();
    }

	public void IsSleeping(bool value)
    {
		isSleeping = value;

        AnimationState();
    }

    public void IsSelected(bool value)
    {
        isSitting = false;
        isFlying = false;
        isCarrying = false;
        isSleeping = false;

        AnimationState();
    }

    /// <summary>
    /// Finds the skeleton on demand if a setter runs before Start, for example right after
    /// instantiation.
    /// </summary>
    void AnimationState()
    {
        if (spineAnimationState == null)
            GetRefs();

        // Priority is sitting, then sleeping, then flying, then carrying, then idle. With isFlying
        // and isCarrying both true the carry animation plays; carrying alone also plays it.
        if (isSitting)
        {            
            // SetAnimation replaces whatever plays on track 0 and restarts the clip, even when the
            // same state is set again.
            spineAnimationState.SetAnimation(0, sitAnimationName, true);                
        }
        else if (isSleeping)
        {            
            spineAnimationState.SetAnimation(0, sleepAnimationName, true);                
        }
        else if (isFlying && !isCarrying)
        {            
            spineAnimationState.SetAnimation(0, flyAnimationName, true);                
        }
        else if (isCarrying)
        {            
            spineAnimationState.SetAnimation(0, flyCarryAnimationName, true);                
        }
        else
        {            
            spineAnimationState.SetAnimation(0, idleAnimationName, true);
        }                                
    }
}
