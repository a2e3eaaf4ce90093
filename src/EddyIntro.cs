/*
 * Runs a scripted tutorial encounter with a Spine-animated character once the player walks into
 * its 2D trigger. The player loses control and is tweened to a target point, then dialog pages
 * advance on a timer or on a key or touch, and afterwards control, game state and tutorial UI are
 * restored. A variant flagged _level1Eddy starts visible and keeps a balloon broken depending on
 * the saved tutorial steps. It also has a second sequence, started from outside through
 * StartEddy_Ending, that plays closing dialog with screen transitions and sends the player back to
 * town. Two flags make each sequence run at most once per instance.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine.Analytics.Experimental;
using Spine.Unity;

public class EddyIntro : MonoBehaviour
{
    public Balloon _balloon;

    /// <summary>
    /// Set on the first player contact so later trigger entries never restart the dialog.
    /// </summary>
    bool _hasBeenTriggered;
    /// <summary>
    /// Guards the level-end sequence. It is set before the coroutine's first yield, so a second
    /// StartEddy_Ending call, even in the same frame, does nothing.
    /// </summary>
    bool _hasBeenCompleted;

    public bool _ShowTutrialHeader = true;
    public bool _ShowPickupHeader;
    public bool _level1Eddy;

    ProCamera2DShake _shake;

    [TextArea]
    public string[] _eddyText;

    [TextArea]
    public string[] _eddyText_level1End;
    /// <summary>
    /// Values 1 and 2 choose which analytics tutorial step is reported when the dialog starts.
    /// Other values report none unless _level1Eddy is set.
    /// </summary>
    public int _eddyID;

    public TutorialOrb _startTutorial;
    public ParticleSystem _groundParticles;
    Coroutine _timeortap;
    public GameObject _playerTarget;

    [Header("Animations")]
    SkeletonAnimation _skAnimation;
    /// <summary>
    /// Holds the last track entry Spine returned, and PlayAnimation resets its alpha and time scale
    /// after every change.
    /// </summary>
    Spine.TrackEntry _mainTrack;
    [SerializeField, SpineAnimation] string _idle;
    [SerializeField, SpineAnimation] string _appear;
    [SerializeField, SpineAnimation] string _dissapear;
    [SerializeField, SpineAnimation] string _talk;
    [SerializeField, SpineAnimation] string _hidden;

    //#################### MonoBehaviour

    void Awake()
    {
        _skAnimation = GetComponentInChildren<SkeletonAnimation>();
        // The main camera must carry a ProCamera2DShake for the dialog sequence to start and stop
        // its shake.
        _shake = Camera.main.GetComponent<ProCamera2DShake>();
    }

    void Start()
    {
        // The tutorial orb stays hidden until EnableStartTut shows it after the dialog.
        if(_startTutorial != null)
        {
          _startTutorial.gameObject.SetActive(false);
        }
        //set start animation
        if(!_level1Eddy)
        {
          // Non-level-1 characters start hidden and only appear during the first dialog page,
          // while the level-1 one is visible and idle from the start.
          PlayAnimation(EddyAnimations.hidden);
        }
        else
        {
          PlayAnimation(EddyAnimations.idle);
        }
        // The tutorial-step check is run 0.01 s later through Invoke rather than inside Start.
        Invoke("SetDelayedEddyState", 0.01f);
    }

    void SetDelayedEddyState()
    {
      // For the level-1 character the two checks cover every step count. Steps 0 to 3 keep the
      // balloon broken and the character present; 4 or more deactivate the whole object, so its
      // trigger never fires.
      if(_level1Eddy && SaveLoad.GetTutorialSteps() < 4)
      {
        _balloon.SetBrokenBalloon(true);
      }
      if(_level1Eddy && SaveLoad.GetTutorialSteps() > 3)
      {
        gameObject.SetActive(false);
      }
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
      if (!_hasBeenTriggered && collision.CompareTag("Player"))
      {
        // Control is disabled here, before the coroutine takes its first step.
        GameManager.gameManager.localCharacter.DisableControl = true;
        _hasBeenTriggered = true;
        StartCoroutine(StartEddy());
      }
    }

    IEnumerator StartEddy()
    {
        GameManager.gameManager.localCharacter.SetFlightState(FlightControlled.Flight_States.DisabledAndKinematic);
        MovePlayerToPoint();

        //analytics
        if (_eddyID == 1)
        {
            // _eddyID 1 reports step 2 and _eddyID 2 reports step 5. The level-1 check below is
            // separate, so both can fire for one encounter.
            AnalyticsEvent.TutorialStep(2, "Eddy First Interaction");
        }
        else if (_eddyID == 2)
        {
            AnalyticsEvent.TutorialStep(5, "Eddy Second Interaction");
        }

        if (_level1Eddy)
        {
            AnalyticsEvent.TutorialStep(9, "Eddy Second Level Interaction");
        }

        //cycle through the text

        int _count = 0;
        // Each page stays open until its wait ends, and Pip's wait animation is set again after
        // every page.
        while (_count < _eddyText.Length)
            {
            GameManager.gameManager.gameUI.ui_dialog.OpenDialog(null, _eddyText[_count]);

            if (_count == 0)
            {
              // On the first page a non-level-1 character shakes the camera, waits up to 2 s,
              // plays appear, waits 0.4 s, bursts 100 ground particles and waits 1 s, about 3.4 s
              // in all. The 0.4 s wait cannot be cut short, because taps only count after 1 s.
              if(!_level1Eddy)
              {
                _shake.ConstantShake("EarthquakeHard");
              yield return TimeOrTap(2);
              PlayAnimation(EddyAnimations.appear);
              yield return TimeOrTap(0.4f);
              _groundParticles.Emit(100);
              yield return TimeOrTap(1f);
            }
            else
            {
              yield return TimeOrTap(4f);
            }
            }
            else
            {
              // From the second page on, the shake is stopped over 0.3 s and the talk loop plays
              // for up to 4 s per page.
              _shake.StopConstantShaking(0.3f);
                PlayAnimation(EddyAnimations.talk);
                yield return TimeOrTap(4);
            }

            //ANIMATION PIP QUIETLY LISTENS
            GameManager.gameManager.localCharacter.flightAnimations.SetAnimation (FlightAnimations.FlightAnimation.
                                                                             wait);
            _count++;
        }

        // Control comes back only after the last page, so the player stays frozen for the whole
        // dialog.
        GameManager.gameManager.gameUI.ui_dialog.CloseDialog();
        GameManager.gameManager.localCharacter.DisableControl = false;
        GameManager.gameManager.SetGameState(GameManager.GameStates.Ready);
        GameManager.gameManager.localCharacter.SetFlightState(FlightControlled.Flight_States.wait);

        //give player quest
        if (SaveLoad.GetTutorialSteps() == 1)
        {
            // The quest is handed out only when exactly one tutorial step is saved, so an
            // encounter at any other step count skips it.
            Singleton<Pip_QuestController>.Instance.ActivateQuest();

            Singleton<Pip_QuestController>.Instance._QuestOwner.PlayAnimation(string.Empty, true);
            Singleton<Pip_QuestController>.Instance.SetQuestUI();
        }

        //gameplay ui
        if (_ShowTutrialHeader)
        {
            GameManager.gameManager.gameUI.ui_questInformation.CustomHeader("Learn to fly", false, string.Empty, true,false);
        }
        if (_ShowPickupHeader)
        {
          GameManager.gameManager.gameUI.ui_questInformation.SetQuestState(Singleton<Pip_QuestController>.Instance.
                                                                           _QuestOwner.questCatalog,
                                                                           QuestStatusBarStates.QuestStarted);
        }

        if(_startTutorial != null)
        {
          Invoke("EnableStartTut", 0.25f);
        }
        // Only non-level-1 characters disappear here; the level-1 one keeps its last animation on
        // screen.
        if(!_level1Eddy)
        {
          // A single page never reached the stop on later pages, so the shake ends here too.
          _shake.StopConstantShaking(0.3f);
          PlayAnimation(EddyAnimations.dissapear);
        }
    }

    //End Sequence Level1
    public void StartEddy_Ending()
    {
        // Only the level-1 character runs the end sequence, and only once.
        if (_level1Eddy && !_hasBeenCompleted)
        {
            StartCoroutine(StartEddy_EndSequence());
        }

    }

    IEnumerator StartEddy_EndSequence()
    {

        if (_level1Eddy)
        {
            AnalyticsEvent.TutorialStep(10, "Eddy Second Level End");
        }


        GameManager.gameManager.gameUI.ui_dialog.CloseDialog();

        _hasBeenCompleted = true;
        // The player is taken off the balloon and held kinematic while being moved to the target.
        // After 0.5 s it is switched to a disabled but non-kinematic state.
        GameManager.gameManager.spawnPoint.balloon.CharacterOnboard = false;
        GameManager.gameManager.localCharacter.SetFlightState(FlightControlled.Flight_States.DisabledKeepVelocity);
        GameManager.gameManager.localCharacter.flightAnimations.SetAnimation(FlightAnimations.FlightAnimation.wait);
        GameManager.gameManager.localCharacter.RB2d.isKinematic = true;
        MovePlayerToPoint();
        yield return new WaitForSeconds(0.5f);
        GameManager.gameManager.localCharacter.SetFlightState(FlightControlled.Flight_States.DisabledNotKinematic);
        GameManager.gameManager.localCharacter.flightAnimations.SetAnimation(FlightAnimations.FlightAnimation.wait);
        //cycle through the text

        int _count = 0;
        while (_count < _eddyText_level1End.Length)
        {
            GameManager.gameManager.gameUI.ui_dialog.OpenDialog(null, _eddyText_level1End[_count]);
            // Page index 1 starts the exit transition, and page index 2 repairs the balloon and
            // starts the enter transition. With three pages the balloon is fixed as the last page
            // appears; with fewer than three it is not repaired here.
            if(_count == 1)
            {
              if(_level1Eddy)
              {
                  Globals.GameGlobals._camSceneController._transitionFX.TransitionExit();
              }
            }
            else if(_count == 2)
            {
              _balloon.SetBrokenBalloon(false);
              Globals.GameGlobals._camSceneController._transitionFX.TransitionEnter();
            }

            yield return TimeOrTap(4);


            _count++;

        }

        GameManager.gameManager.gameUI.ui_dialog.CloseDialog();
        // After the dialog the player is sent to the balloon and given 4 s. The end camera then
        // runs, and 2.5 s later the game returns to town.
        GameManager.gameManager.spawnPoint.balloon.MoveCharacterToBalloon();
        yield return new WaitForSeconds(4);

        //start end
        GameManager.gameManager.EndSeq_Camera();

        yield return new WaitForSeconds(1.5f);

        yield return new WaitForSeconds(1);

        GameManager.gameManager.BackToTown();
    }

    //Movement
    void MovePlayerToPoint()
    {
        //Turn around
        if (GameManager.gameManager.localCharacter.transform.position.x - _playerTarget.transform.position.x < 0)
        {
            // A negative x difference means the player is left of the target, so it turns to face
            // right; for example, a player at x 2 and a target at x 5 give -3.
            GameManager.gameManager.localCharacter.CharacterDirection = Vector2.right;
            GameManager.gameManager.localCharacter.force.FlipDirection();
        }
        else
        {
            GameManager.gameManager.localCharacter.CharacterDirection = Vector2.left;
            GameManager.gameManager.localCharacter.force.FlipDirection();
        }


        // SetSpeedBased turns 25 into a speed in units per second instead of a duration, so a
        // target 5 units away is reached in 0.2 s, easing out.
        GameManager.gameManager.localCharacter.transform.DOMove(_playerTarget.transform.position, 25f).
        SetSpeedBased().SetEase(Ease.OutSine);
    }

    void EnableStartTut()
    {
        // This is reached only through the Invoke in StartEddy, which runs after that method's
        // check that _startTutorial is set.
        _startTutorial.gameObject.SetActive(true);
        _startTutorial.StartTutOrb();
    }

    /// <summary>
    /// Waits up to _t seconds of scaled frame time, but after the first second any held key or any
    /// touch ends it early. With _t = 4, a tap at 1.5 s ends the wait, while a tap released before
    /// 1 s is ignored. Once finished it still yields one more frame before returning.
    /// </summary>
    IEnumerator TimeOrTap(float _t)
    {
        float _timer = 0;
        bool _finish = false;

        while (!_finish)
        {
            _timer += Time.deltaTime;

            if (_timer >= _t)
            {
                _finish = true;
            }

            if (_timer > 1f)
            {
                if (Input.anyKey || Input.touchCount >= 1)
                {
                    _finish = true;
                }
            }

            yield return null;
        }
    }

    /// <summary>
    /// Every state uses track 0, so each call replaces whatever animation was playing.
    /// </summary>
    void PlayAnimation(EddyAnimations _state)
    {
        switch (_state)
        {
            case EddyAnimations.idle:
                _mainTrack = _skAnimation.state.SetAnimation(0, _idle, true);
                break;
            case EddyAnimations.appear:
                _mainTrack = _skAnimation.state.SetAnimation(0, _appear, false);
                // Appear plays once and idle is queued to loop after it, which leaves _mainTrack
                // on the idle entry.
                _mainTrack = _skAnimation.state.AddAnimation(0, _idle, true, 0);
                break;
            case EddyAnimations.dissapear:
                _mainTrack = _skAnimation.state.SetAnimation(0, _dissapear, false);
                break;
            case EddyAnimations.talk:
                _mainTrack = _skAnimation.state.SetAnimation(0, _talk, true);
                break;
            case EddyAnimations.hidden:
                _mainTrack = _skAnimation.state.SetAnimation(0, _hidden, false);
                break;
        }
        // Alpha and time scale are reset on whichever entry was stored last.
        _mainTrack.alpha = 1f;
        _mainTrack.TimeScale = 1f;
    }
}
