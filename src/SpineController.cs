/*
 * Caches the SkeletonAnimation's state and skeleton on Start, then loops a fixed animation demo on
 * track 0 forever.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;

public class SpineController : MonoBehaviour
{
    [SpineAnimation]
    public string sitAnimationName;

    [SpineAnimation]
    public string flyAnimationName;

    [SpineAnimation]
    public string flyCarryAnimationName;

    [SpineAnimation]
    public string idleAnimationName;

    SkeletonAnimation skeletonAnimation;
    public AnimationState spineAnimationState;
    public Skeleton skeleton;

    // Use this for initialization
    void Start()
    {
        skeletonAnimation = GetComponent<SkeletonAnimation>();
        spineAnimationState = skeletonAnimation.state;
        skeleton = skeletonAnimation.skeleton;

        StartCoroutine(DoDemoRoutine());
    }

    public void SetAnimation()
    {


    }

    IEnumerator DoDemoRoutine()
    {
        while (true)
        {
            // One cycle lasts 5 seconds: carry-flying for 1.5, sitting for 1.5, then flying for 2,
            // mirrored horizontally from 1 to 1.5 seconds into the flight. WaitForSeconds follows
            // Time.timeScale, so slowed time stretches the cycle.
            spineAnimationState.SetAnimation(0, flyCarryAnimationName, true);
            yield return new WaitForSeconds(1.5f);
       
            spineAnimationState.SetAnimation(0, sitAnimationName, true);
            yield return new WaitForSeconds(1.5f);

            spineAnimationState.SetAnimation(0, flyAnimationName, true);
            yield return new WaitForSeconds(1.0f);
            skeleton.FlipX = true;
            yield return new WaitForSeconds(0.5f);
            skeleton.FlipX = false;
            yield return new WaitForSeconds(0.5f);


        }
    }
}
