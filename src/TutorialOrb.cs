/*
 * Runs one tutorial prompt. The orb starts when StartActive is set, when StartTutOrb is called, or
 * when a Player-tagged collider enters it in the Flight game state. StartTutorialOrb then waits
 * DelayBeforeStart, hides the orb sprite, shows text through the child TextReveal and checks
 * FinishedObjective every frame. Success runs StartCompletedTutorial, which either repeats the
 * flow once as a second step when MultiStep is set or hides the text. A timeout runs
 * StartFailedTutorial, which shows FailedText and then calls ResetOrb so the orb can be triggered
 * again, and these coroutines share HasBeenTriggered, HasBeenCompleted, step and
 * TimeSinceTriggerStart.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.Analytics.Experimental;

public class TutorialOrb : MonoBehaviour
{
    public float DelayBeforeStart = 0 ;
    public bool StartActive = false;
    public TutorialOrb.TutorialType tutorialType = TutorialType.MoveLeft;
    public string EnabledText = "start";
    public string CompleteText = "Completed!";
    public string FailedText = "Not completed :(";
    public float TimeBeforeReset = 10f;
    public bool UseTime = true; 
    public GameObject VisualHint;
    public bool MoveWithPlayer = true;
    public bool PlayAudio = true;

    public Pip_QuestGiver questGiver;

    Vector3 startPosition;

    GameManager gm;
    SpriteRenderer sp;

    FlightControlled player;

    bool HasBeenTriggered;
    bool HasBeenCompleted;


    
    float TimeSinceTriggerStart;
    TextReveal textReveal;

    public bool MultiStep = false;
    int step = 0;
    public string EnabledText_Step2 = "start";
    public string CompleteText_Step2 = "Completed!";

    public enum TutorialType
    {
        MoveRight,
        MoveLeft,
        Dash,
        PickupPaper,
        ReturnPaper,
        ActivateRobot,
        LandInHand
    }
    public UI_ActivationButton activationButton;
    public GameObject OtherQuestObjectToActivate;

    void Start()
    {
        if (VisualHint != null)
            VisualHint.SetActive(false);

        startPosition = transform.position;        
        sp = GetComponentInChildren<SpriteRenderer>();







        gm = GameManager.gameManager;
        // The player is read once here; FinishedObjective and the follow code use it.
        player = gm.localCharacter;
        textReveal = GetComponentInChildren<TextReveal>();
        // The text stays hidden until the orb starts; without a child TextReveal this line throws.
        textReveal.gameObject.SetActive(false);

        if(StartActive == true && HasBeenTriggered == false)
        {
            StartCoroutine(StartTutorialOrb());
        }
       
       
    }


    void OnTriggerEnter2D(Collider2D collision)
    {

        // HasBeenTriggered blocks a second start while the orb is running or finished; only
        // ResetOrb clears it.
        if (GameManager.gameManager.getGameState == GameManager.GameStates.Flight && HasBeenTriggered == false && collision.CompareTag("Player"))
        {

            StartCoroutine(StartTutorialOrb());
           
        }

    }

    public void StartTutOrb()
    {
        StartCoroutine(StartTutorialOrb());
    }

    IEnumerator StartTutorialOrb()
    {
        // Only the two move types swap VisualHint for a shared game UI image; the others keep the
        // inspector object that Start hid.
        switch (tutorialType)
        {
            case TutorialType.MoveRight:
                VisualHint = GameManager.gameManager.gameUI.TutorialImage_right.gameObject;
                break;
            case TutorialType.MoveLeft:
                VisualHint = GameManager.gameManager.gameUI.TutorialImage_left.gameObject;
                break;
            case TutorialType.Dash:
                break;
            case TutorialType.PickupPaper:
                break;
            case TutorialType.ReturnPaper:
                break;
            case TutorialType.ActivateRobot:
                break;
            case TutorialType.LandInHand:
                break;
            default:
                break;
        }
        // Set before the delay, so a touch during it does not start the orb twice.
        HasBeenTriggered = true;
        yield return new WaitForSeconds(DelayBeforeStart);
        if(PlayAudio == true)
          Singleton<AudioObject>.Instance.Audio.Play_SFX(GartenixAudioManager.SFX.TipPickup);

        if (VisualHint != null)
            VisualHint.SetActive(true);


        // Fades the orb sprite out while the text is shown.
        SetGraphic(false);
        textReveal.gameObject.SetActive(true);


        HasBeenTriggered = true;
        HasBeenCompleted = false;
        TimeSinceTriggerStart = 0;

        // Only step 0 sends a starting text.
        if (step == 0)
        {
            StartText(EnabledText);
        }
        

        // Runs until the objective is met, or until TimeBeforeReset seconds pass when UseTime is
        // set, which fails the step; with UseTime off it ends only on success.
        while (HasBeenCompleted == false &&
            (TimeSinceTriggerStart < TimeBeforeReset || UseTime == false))
        {
            if (MoveWithPlayer == true)
            {
                transform.position = player.transform.position;
            }
            // With TimeBeforeReset at 10 and UseTime on, about 10 s of frames without success end
            // the loop and start the failure path.
            TimeSinceTriggerStart += Time.deltaTime;
            HasBeenCompleted = FinishedObjective();
            if (HasBeenCompleted == true)
            {
                // Completion runs in its own coroutine and this one ends, so the failure call
                // below is skipped.
                StartCoroutine(StartCompletedTutorial());
                yield break;
            }
            
            yield return null;
        }
        StartCoroutine(StartFailedTutorial());
        yield break;


    }

    IEnumerator StartCompletedTutorial()
    {
        if (VisualHint != null)
            VisualHint.SetActive(false);

        // Step 0 shows CompleteText; a second step of a MultiStep orb shows CompleteText_Step2.
        if (step == 0)
        {
            StartText(CompleteText);
        }
        else if (MultiStep == true && step > 0)
        {
            StartText(CompleteText_Step2);
        }

        // Follows the player until every page has been shown, whatever MoveWithPlayer says.
        while (textReveal.IsDone == false)
        {
          transform.position = player.transform.position;

            yield return null;
        }

        yield return new WaitForSeconds(2f);
        // For a MultiStep orb, step goes from 0 to 1 and the whole flow restarts, delay and hint
        // included; after that step completes, step is 1, so the orb is disabled.
        if (MultiStep == true && step == 0)
        {
            textReveal.gameObject.SetActive(true);
            HasBeenTriggered = true;
            HasBeenCompleted = false;
            TimeSinceTriggerStart = 0;
            step++;
            StartCoroutine(StartTutorialOrb());
            
        }
        else
        {
            DisableOrb();
        }      
        yield break;
    }

    IEnumerator StartFailedTutorial()
    {
        StartText(FailedText);
        // Unlike success, the orb does not follow the player while the failure text shows.
        while (textReveal.IsDone == false)
        {

            yield return null;
        }

        yield return new WaitForSeconds(2f);
        ResetOrb();

        yield break;
    }

    void ResetOrb()
    {
        // Lets OnTriggerEnter2D start the orb again; step is kept, so a failed second step retries
        // as step 1.
        HasBeenTriggered = false;

        TimeSinceTriggerStart = 0;
        DisableOrb();
        SetGraphic(true);
        if (VisualHint != null)
            VisualHint.SetActive(false);
    }

    void DisableOrb()
    {
        textReveal.gameObject.SetActive(false);
        if (VisualHint != null)
            VisualHint.SetActive(false);
    
    }

    void SetGraphic(bool on)
    {
        if(on == true)
        {
            sp.DOFade(1, 0.5f);
            // Both branches play the same punch; only the target alpha differs.
            sp.transform.DOPunchScale(new Vector3(1.0f, 1.0f, 1.0f), 0.5f, 10);
        }
        else
        {
            sp.DOFade(0, 0.5f);
            sp.transform.DOPunchScale(new Vector3(1.0f, 1.0f, 1.0f), 0.5f, 10);
        }
      
    }

    void StartText(string toSend)
    {
        textReveal.StartTextReveal(toSend);
    }


    /// <summary>
    /// Checked once per frame by StartTutorialOrb; it returns true on the first frame the chosen
    /// type's condition holds, and unknown types return false.
    /// </summary>
    bool FinishedObjective()
    {
        switch (tutorialType)
        {
            case TutorialType.MoveRight:
                // Needs the flight state, a rightward direction and a touch held longer than 0.25
                // s; the move-left case skips the flight-state test.
                if (player.flightState == FlightControlled.Flight_States.flight &&
                    player.CharacterDirection == Vector2.right && 
                    player.IsTouched && player.Input_PressTime > 0.25f)
                {
                    //Set Analytics
                    AnalyticsEvent.TutorialStep(
                        3, 
                        "Move Right"
                    );

                    return true;
                }
                return false;
                            
            case TutorialType.MoveLeft:
                if (player.CharacterDirection == Vector2.left && 
                    player.IsTouched && player.Input_PressTime > 0.25f)
                {
                    //Set Analytics
                    AnalyticsEvent.TutorialStep(
                        4, 
                        "Move Left"
                    );

                    return true;
                }
                return false;

            case TutorialType.Dash:
                if (player.characterSpecial.IsOn == true)
                {
                    return true;
                }

                return false;

            case TutorialType.PickupPaper:
                // Any stored quest item counts.
                if (player.pickupBackpack.questItems_Stored > 0)
                {
                    return true;
                }

                return false;

            case TutorialType.ReturnPaper:
                // On step 0 an empty backpack counts as done; later steps always return false.
                if (step == 0)
                {
                    if (player.pickupBackpack.questItems_Stored == 0)
                    {
                        return true;
                    }
                    return false;
                }
                return false;

            case TutorialType.ActivateRobot:
                if (questGiver.questCatalog.pip_ActivationQuest.progress == QuestProgress.ReadyToFinish)
                {
                    // The extra object is turned on the moment the quest is ready to finish.
                    if (OtherQuestObjectToActivate != null)
                        OtherQuestObjectToActivate.SetActive(true);

                    return true;
                }
                return false;
            case TutorialType.LandInHand:
                // Needs the quest giver activated and its reward given.
                if (questGiver.IsActivated() && questGiver.GaveReward == true)
                {   
                    return true;
                }
                return false;
            default:
                break;
        }
        return false;
    }





}
