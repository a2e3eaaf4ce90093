/*
 * Drives the character's Spine animations by mapping each FlightAnimation state to an animation
 * name and passing it to a child SpineGauge. Awake finds the components, and Init must then be
 * called to initialise the gauge and subscribe to Spine events. OnDisable removes that
 * subscription. The startFlute and endFlute events start and stop an idle tune through the audio
 * singleton.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class FlightAnimations : MonoBehaviour
{
    public enum FlightAnimation
    {
        locked, enterScreen, wait, takeoff, fly, special, crash, flyNoPower, exitGame, electrocuted
    };

    SpineGauge spineGauge;
    public SkeletonAnimation skeletonAnimation;
    FlightControlled flightControlled;
    SkeletonUtility skeletonUtility;

    public bool _holdItem;

    // This is a SpineAnimation attribute field. It will show a dropdown of animation names!
    // Make sure the SkeletonAnimation reference is set first.
    // You can also declare [SpineAnimation(dataField:"fieldName")] 
    // if you have a non-serialized reference to SkeletonAnimation.
    [SpineAnimation] [SerializeField] private string _lockedAnimation;

    [SpineAnimation] [SerializeField] private string _enterScreenAnimationName;
    [SpineAnimation] [SerializeField] private string _leaveGameAnimationName;
    [SpineAnimation] [SerializeField] private string _waitAnimationName;
    [SpineAnimation] [SerializeField] private string _takeoffAnimationName;
    [SpineAnimation] [SerializeField] private string _flyAnimationName;
    [SpineAnimation] [SerializeField] private string _flyAnimationNoPowerName;
    [SpineAnimation] [SerializeField] private string _specialAnimationName;
    [SpineAnimation] [SerializeField] private string _crashAnimationName;
    [SpineAnimation] [SerializeField] private string _boostAnimationName;
    [SpineAnimation] [SerializeField] private string _wallHitAnimationName;
    [SpineAnimation] [SerializeField] private string _holdItemAnimationName;
    [SpineAnimation] [SerializeField] private string _electrocutedAnimationName;


    /// <summary>
    /// This starts at locked, the enum's first value, so an initial SetAnimation(locked) call
    /// returns early.
    /// </summary>
    FlightAnimation _currentAnimation;

    [SpineEvent]
    public string startFlute = "startFlute";
    [SpineEvent]
    public string endFlute = "endFlute";


    bool isFluteOn = false;
    AudioClip clip;

    void Awake()
    {
        flightControlled = GetComponentInChildren<FlightControlled>();
        spineGauge = gameObject.GetComponentInChildren<SpineGauge>();
        skeletonUtility = GetComponent<SkeletonUtility>();
    }

    public void Init()
    {

        spineGauge.Init();
        skeletonAnimation.state.Event += HandleEvent;
    }

    void OnDisable()
    {
        skeletonAnimation.state.Event -= HandleEvent;
    }

    /// <summary>
    /// A repeated state is ignored. The delay is passed only for wait. Takeoff only stops the
    /// flute, and special and crash just record the state without starting a Spine animation.
    /// </summary>
    public void SetAnimation(FlightAnimation _animation, float delay = 0)
    {
        if (_currentAnimation == _animation)
        {
            return;
        }
        _currentAnimation = _animation;

        // The gauge is looked up again if Awake did not find it.
        if (!spineGauge)
            spineGauge = gameObject.GetComponentInChildren<SpineGauge>();

        if (_animation == FlightAnimation.enterScreen)
        {
            spineGauge.SetNewAnimation(_enterScreenAnimationName, true, false, 0, false);
        }
        else if (_animation == FlightAnimation.exitGame)
        {
            spineGauge.SetNewAnimation(_leaveGameAnimationName, true, false, 0, true);
        }
        else if (_animation == FlightAnimation.locked)
        {
            spineGauge.SetNewAnimation(_lockedAnimation, true, false, 0, false);
        }
        else if (_animation == FlightAnimation.wait)
        {
            spineGauge.SetNewAnimation(_waitAnimationName, true, true, delay, false);
        }
        else if (_animation == FlightAnimation.takeoff)
        {
            StopFlute();
        }
        else if (_animation == FlightAnimation.fly)
        {
            StopFlute();
            spineGauge.SetNewAnimation(_flyAnimationName, false, false, 0, false);
        }
        else if (_animation == FlightAnimation.flyNoPower)
        {
            StopFlute();
            spineGauge.SetNewAnimation(_flyAnimationNoPowerName, false, false, 0, false);
        }
        else if (_animation == FlightAnimation.special)
        {
        }
        else if (_animation == FlightAnimation.crash)
        {
        }
        else if (_animation == FlightAnimation.electrocuted)
        {
            spineGauge.SetNewAnimation(_electrocutedAnimationName, true, false, 0, false);
        }
    }

    public void HoldItem(bool _hold)
    {
        // The hold-item animation name is forwarded with the on or off flag to the gauge.
        spineGauge.HoldItem(_holdItemAnimationName, _hold);
    }

    private void EnableGauge(bool onOff)
    {
        if (onOff)
        {
            spineGauge.enabled = true;
        }
        else
        {
            spineGauge.enabled = false;
        }
    }

    /// <summary>
    /// startFlute plays the idle tune only while the local character is Landed. endFlute stops it
    /// in any state.
    /// </summary>
    void HandleEvent(TrackEntry entry, Spine.Event e)
    {
        if (GameManager.gameManager != null && GameManager.gameManager.localCharacter.flightState == FlightControlled.Flight_States.Landed && e.Data.Name == startFlute)
        {
            Singleton<AudioObject>.Instance.Audio.Play_SFX(GartenixAudioManager.SFX.Idle_Tune);
        }
        else if (GameManager.gameManager != null && e.Data.Name == endFlute)
        {
            StopFlute();
        }
    }

    private void StopFlute()
    {
        Singleton<AudioObject>.Instance.Audio.Play_SFX(GartenixAudioManager.SFX.Idle_Tune_Stop);
    }

    /// <summary>
    /// Setting FlipX to true mirrors the skeleton horizontally, so the character faces left.
    /// </summary>
    public void Flip(bool _left)
    {
        skeletonUtility.skeletonAnimation.Skeleton.FlipX = _left;
    }
}
