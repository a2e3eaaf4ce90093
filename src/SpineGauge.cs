using UnityEngine;
using Spine.Unity;

/// <summary>
/// Plays the character's Spine animations for FlightAnimations: the body on track 0 and the held
/// item pose layered on track 1. Sits on the object with the SkeletonAnimation.
/// </summary>
[RequireComponent(typeof(SkeletonAnimation))]
public class SpineGauge : MonoBehaviour
{
    SkeletonAnimation skeletonAnimation;

    void Awake()
    {
        skeletonAnimation = GetComponent<SkeletonAnimation>();
    }

    /// <summary>
    /// Makes sure the skeleton and its AnimationState exist, so FlightAnimations can hook the state's
    /// events right after.
    /// </summary>
    public void Init()
    {
        skeletonAnimation.Initialize(false);
    }

    /// <summary>
    /// _add queues the animation behind the current one with Spine's _delay (0 starts it when that one
    /// completes) instead of replacing it at once. _reset clears every track, the held item too, and
    /// returns the skeleton to its setup pose first. An unset name plays nothing.
    /// </summary>
    public void SetNewAnimation(string _animationName, bool _loop, bool _add, float _delay, bool _reset)
    {
        Spine.Animation _animation = skeletonAnimation.Skeleton.Data.FindAnimation(_animationName);
        if (_animation == null)
        {
            return;
        }

        if (_reset)
        {
            skeletonAnimation.state.ClearTracks();
            skeletonAnimation.Skeleton.SetToSetupPose();
        }

        if (_add)
        {
            skeletonAnimation.state.AddAnimation(0, _animation, _loop, _delay);
        }
        else
        {
            skeletonAnimation.state.SetAnimation(0, _animation, _loop);
        }
    }

    /// <summary>
    /// Loops the holding pose on track 1 over the body animation, or mixes it out.
    /// </summary>
    public void HoldItem(string _animationName, bool _hold)
    {
        if (!_hold)
        {
            skeletonAnimation.state.SetEmptyAnimation(1, 0.2f);
            return;
        }

        Spine.Animation _animation = skeletonAnimation.Skeleton.Data.FindAnimation(_animationName);
        if (_animation != null)
        {
            skeletonAnimation.state.SetAnimation(1, _animation, true);
        }
    }
}
