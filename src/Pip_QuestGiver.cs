/*
 * Drives a quest-giving character that reacts when the flying player enters its 2D trigger. On
 * entry, EnterAction checks the game and flight state and runs EnterActionProcess. That coroutine
 * first delivers carried quest items through DeliverItems and lets a tutorial robot start its
 * quest. It then finishes the quest once enough has been delivered, or otherwise plays a sound,
 * animation and dialog line. On exit, LeaveAction plays leave feedback and shows a mood line if
 * the player leaves within a few seconds of the quest starting or finishing. Quest state lives in
 * the Pip_QuestController singleton: this class registers there as owner in ActivateQuest and
 * re-runs entry when its catalog reports a change.
 */
using System;
using UnityEngine;
using System.Collections;
using Spine.Unity;
using Random = UnityEngine.Random;
using System.Collections.Generic;
using DG.Tweening;

public class Pip_QuestGiver : MonoBehaviour
{
    [Header("TutorialBot")]
    public bool                     IsTutorialRobot;
    public bool                     IsLevel1Robot;

    public bool                     GaveReward;

    public EddyIntro                _eddyIntro;

    [Header("Model")]
    public QuestCatalog             questCatalog;
    public SkeletonAnimation        skeleton;
    
    [SerializeField, SpineAnimation()]
    private string                  _EnterAnimation;

    [SerializeField, SpineAnimation()]
    private string                  _LeaveAnimation;

    [SerializeField, SpineAnimation()]
    private string                  _TalkAnimation;

    [SerializeField, SpineAnimation()]
    private string                  _QuestTriggerAnimation;

    [SerializeField, SpineAnimation()]
    private string                  _QuestFinishAnimation;
            

    [SpineAnimation()]
    public string                   _QuestReadyToFinishAnimation;

    [Header("Sounds")]
    public GartenixAudioManager.SFX    sfx_EnterToPlay;
    public GartenixAudioManager.SFX    sfx_LeaveToPlay;

    [Header("Particles")]
    public ParticleSystem           FinishParticles;
    ParticleSystem.EmissionModule   ps;

    public DateTime                 _enterMoment;
    /// <summary>
    /// EnterActionProcess ignores any entry less than 2 seconds after this moment.
    /// </summary>
    public DateTime                 _exitMoment;

    /// <summary>
    /// True while DeliverItems runs, so the stay handler does not start a second delivery.
    /// </summary>
    public bool                     _startedDelivery;

    public string[]                 _tutorialTexts;

    /// <summary>
    /// Set in FinishQuest. Awake starts it at MinValue, so no finish mood line shows before a quest
    /// has finished here.
    /// </summary>
    private DateTime                _finishMoment;
    /// <summary>
    /// Set in ActivateQuest. LeaveAction uses it to detect a player leaving soon after a quest was
    /// given.
    /// </summary>
    private DateTime                _startMoment;
    private DialogDB                dialog;


    /// <summary>
    /// Set by EnterActionProcess only after the exit cooldown check, and cleared by LeaveAction.
    /// </summary>
    private bool                    _playerIsInTrigger;
    /// <summary>
    /// Suppresses the quest-start mood line. Leaving with a quest or a catalog change sets it, and
    /// ActivateQuest clears it.
    /// </summary>
    private bool                    _exitWithNewQuest;

    /// <summary>
    /// Lets the stay handler retry entry only once per visit; LeaveAction clears it.
    /// </summary>
    private bool                    _playerTriggerStayed;
                           private bool                    _isActive;
    /// <summary>
    /// Seconds spent overlapping any collider. Any exit and FinishQuest reset it.
    /// </summary>
    private float                  _inTriggerTimer;

    private bool                   _firstTimeInRange = true;
    /// <summary>
    /// Seconds after a quest is given or finished within which leaving shows a mood line.
    /// </summary>
    private float                 _TimeWithinToGetAnnoyed = 3f;
           
    /// <summary>
    /// Catalog data loads here, before Init or IsActivated read it.
    /// </summary>
    private void Awake()
    {
        questCatalog.LoadData();

        _finishMoment = DateTime.MinValue;
    }

    /// <summary>
    /// Takes the shared dialog database, then resets, which also registers this giver as the
    /// controller's quest owner.
    /// </summary>
    public void Init()
    {
        dialog    = Singleton<GameManager>.Instance.dialog;
        ResetQuest();
    }
 
    /// <summary>
    /// Plays the leave animation on loop, resets the catalog's quests and re-registers as owner.
    /// Removing the handler before adding it keeps repeated resets from subscribing twice.
    /// </summary>
    public void ResetQuest()
    {
        PlayAnimation(_LeaveAnimation, true);
        questCatalog.ResetQuests();
        ActivateQuest();

        if (questCatalog != null)
        {
            questCatalog.OnCatalogStatusChanged -= CatalogStatusUpdate;
            questCatalog.OnCatalogStatusChanged += CatalogStatusUpdate;
        }
    }

    void OnDisable()
    {
        if(questCatalog != null)
        {
            questCatalog.OnCatalogStatusChanged -= CatalogStatusUpdate;
        }
    }
    
    /// <summary>
    /// ProtectedPickups stays true while the player overlaps this trigger and is cleared on exit.
    /// EnterAction runs only if the player is not already marked as inside.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            GameManager.gameManager.localCharacter.ProtectedPickups = true;

            if ( !_playerIsInTrigger)
            {
                EnterAction();
            }
        }
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        // The timer advances for any overlapping collider, because it runs before the tag check.
        _inTriggerTimer += Time.deltaTime;

        if (collision.CompareTag("Player"))
        {
            GameManager.gameManager.localCharacter.ProtectedPickups = true;
            // After more than a second inside with no quest chosen, entry is retried once per
            // visit.
            if ( _playerIsInTrigger && _inTriggerTimer > 1f && Singleton<Pip_QuestController>.Instance.ActiveQuest == null && !_playerTriggerStayed)
            {
                _playerTriggerStayed = true;
                EnterAction();
            }

            // While an Active carry-limited quest has items in the backpack and no delivery is
            // running, entry runs again, so items are delivered without leaving the trigger.
            if(Singleton<Pip_QuestController>.Instance.HasActiveQuest && Singleton<Pip_QuestController>.Instance.ActiveQuest.progress == QuestProgress.Active)
            {
                if(Singleton<Pip_QuestController>.Instance.ActiveQuest.UseCarryLimit)
                {
                    if (GameManager.gameManager.localCharacter.pickupBackpack.questItems_Stored > 0 && !_startedDelivery)
                    {
                        _playerTriggerStayed = true;
                        EnterAction();
                    }  
                } 
            }
        }
       
    }
    
    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            GameManager.gameManager.localCharacter.ProtectedPickups = false;

            // _exitMoment is stamped only when the player had been marked as inside.
            if (_playerIsInTrigger)
            {
                LeaveAction();
                _exitMoment = DateTime.Now;
            }

        }

        _inTriggerTimer = 0;
    }
    
    private void EnterAction()
    {
        // Runs only in the Flight game state with the character flying, and never once the quest
        // is in Finish.
        if(GameManager.gameManager.getGameState != GameManager.GameStates.Flight || GameManager.gameManager.localCharacter.flightState != FlightControlled.Flight_States.flight )
        {
            return;
        }

        if(Singleton<Pip_QuestController>.Instance.ActiveQuest != null)
        {
            if(Singleton<Pip_QuestController>.Instance.ActiveQuest.progress == QuestProgress.Finish)
            {
                return;
            }
        }

        StartCoroutine(EnterActionProcess());

    }

    IEnumerator EnterActionProcess()
    {
        // Stays true unless items were delivered on this visit; when false, a thanks message
        // replaces the quest dialog.
        bool _casualText = true;

        if (Singleton<Pip_QuestController>.Instance.HasActiveQuest && Singleton<Pip_QuestController>.Instance.ActiveQuest.progress == QuestProgress.Active)
        {
            if (Singleton<Pip_QuestController>.Instance.ActiveQuest.UseCarryLimit)
            {
                if (GameManager.gameManager.localCharacter.pickupBackpack.questItems_Stored > 0 && !_startedDelivery)
                {
                    yield return DeliverItems();
                    _casualText = false;
                }
            }
        }

        if(IsTutorialRobot)
        {
            // A tutorial robot gives its quest itself when none is chosen or the quest is in
            // Reset: it registers as owner, starts the quest in the controller and opens its UI.
            if(Singleton<Pip_QuestController>.Instance.ActiveQuest == null || Singleton<Pip_QuestController>.Instance.ActiveQuest.progress == QuestProgress.Reset)
            {
                ActivateQuest();
                Singleton<Pip_QuestController>.Instance.ActivateQuest();
                Singleton<Pip_QuestController>.Instance.SetQuestUI();
            }
        }

        if(Singleton<Pip_QuestController>.Instance.ActiveQuest != null)
        {
            if (Singleton<Pip_QuestController>.Instance.ActiveQuest.progress == QuestProgress.ReadyToFinish)
            {
                Singleton<Pip_QuestController>.Instance.ActiveQuest.SetQuestProgress(QuestProgress.ReadyToFinish);
                // A delivery made just now has already finished the quest at its end.
                if (_casualText)
                    FinishQuest();
                yield break;
            }

            // Enough deliveries also count as ready to finish, even if progress had not been
            // marked yet.
            if (Singleton<Pip_QuestController>.Instance.ActiveQuest.Delivered >= Singleton<Pip_QuestController>.Instance.ActiveQuest.Target)
            {
                Singleton<Pip_QuestController>.Instance.ActiveQuest.SetQuestProgress(QuestProgress.ReadyToFinish);
                if (_casualText)
                    FinishQuest();
                yield break;
            }
        }

            // For example, an exit at 10.0 s blocks entries until 12.0 s. The return comes before
            // _playerIsInTrigger is set, so no sound or dialog plays.
            if (_exitMoment.AddSeconds(2).Ticks > DateTime.Now.Ticks)
            {
                yield break;
            }

        _enterMoment = DateTime.Now;
        _playerIsInTrigger = true;
        Singleton<AudioObject>.Instance.Audio.Play_SFX(sfx_EnterToPlay);

        // Shows the quest dialog for the active type with the talk animation looping, except for
        // TimeTrial quests.
        if (Singleton<Pip_QuestController>.Instance.HasActiveQuest && Singleton<Pip_QuestController>.Instance.ActiveQuest.progress != QuestProgress.ReadyToFinish && !_startedDelivery && _casualText)
        {
            if(Singleton<Pip_QuestController>.Instance.ActiveQuest.type != QuestType.TimeTrial)
            {
                GameManager.gameManager.gameUI.ui_dialog.OpenDialog(questCatalog.QuestGiver_Icon, dialog.GetText(questCatalog.RobotName_ID, Singleton<Pip_QuestController>.Instance.ActiveQuest.type, QuestProgress.Active), questCatalog.QuestCatalog_Color);
                PlayAnimation(_TalkAnimation);
            }        
        }
        else if(!_casualText)
        {
            if(Singleton<Pip_QuestController>.Instance.ActiveQuest.type != QuestType.TimeTrial)
            {
                // This branch is reached only after a delivery on this visit.
                skeleton.state.SetAnimation(0, _QuestFinishAnimation, false);

                // For example, Target 10 and Delivered 7 show "Thanks! Only 3 more!"; with nothing
                // left, no message shows.
                int _iLeft = Singleton<Pip_QuestController>.Instance.ActiveQuest.Target - Singleton<Pip_QuestController>.Instance.ActiveQuest.Delivered;
                if (_iLeft > 0)
                {
                    GameManager.gameManager.gameUI.ui_dialog.OpenDialog(questCatalog.QuestGiver_Icon, "Thanks! Only " + _iLeft + " more!", questCatalog.QuestCatalog_Color);
                }
            }
          
        }
    }

    /// <summary>
    /// Delivers the number of items counted at the start, one every 0.05 seconds. For example, 4
    /// stored items give 4 steps. Each step adds 1 score and 1 progress, removes one item from the
    /// backpack and sends an effect showing that item's sprite jumping to the giver.
    /// AddQuestProgress may start the end-game routine mid-loop once Target is reached.
    /// </summary>
    IEnumerator DeliverItems()
    {
        GameManager.gameManager.localCharacter.ProtectedPickups = true;

        _startedDelivery = true;
        int _count = 0;
        int _amountToDeliver = GameManager.gameManager.localCharacter.pickupBackpack.questItems_Stored;
        
        while (_count < _amountToDeliver)
        {
            yield return new WaitForSeconds(0.05f);

            Singleton<Pip_QuestController>.Instance.AddScore(1);
            Singleton<Pip_QuestController>.Instance.AddQuestProgress(1);

            GameObject fx = GameManager.gameManager.fx_Manager.FX_Placement("FX_ToPaper_Blue", GameManager.gameManager.localCharacter.transform.position);
              Pip_QuestItem _item = GameManager.gameManager.localCharacter.pickupBackpack.RemoveCollectableWithItem();
            GameManager.gameManager.gameUI.ui_pickupCounterBar.ItemDelivered(_item.GetComponent<Pickup_QuestItem>());

            SpriteRenderer sp_fx = fx.GetComponent<SpriteRenderer>();
            if (sp_fx != null)
            {
                sp_fx.sprite = _item._sp.sprite;
            }

            fx.transform.DOPunchScale(new Vector3(2f,2f,2f), 1, 1, 1f);

            fx.transform.DOJump(this.transform.position, 10f, 1, 1f, false).OnComplete(() =>
            {
                 Singleton<AudioObject>.Instance.Audio.Play_SFX(GartenixAudioManager.SFX.collectablePickup);
            });

            _count++;
        }

        // Clears anything the backpack still holds after the counted items.
        GameManager.gameManager.localCharacter.pickupBackpack.RemoveAllCollectables();

        GameManager.gameManager.localCharacter.ProtectedPickups = false;

        _startedDelivery = false;

        if (Singleton<Pip_QuestController>.Instance.ActiveQuest != null)
        {
            // A completed quest switches the status bar to quest information and plays this
            // giver's finish feedback.
            if (Singleton<Pip_QuestController>.Instance.ActiveQuest.progress == QuestProgress.ReadyToFinish || Singleton<Pip_QuestController>.Instance.ActiveQuest.Delivered >= Singleton<Pip_QuestController>.Instance.ActiveQuest.Target)
            {
                GameManager.gameManager.gameUI.ui_questInformation.SetState(QuestStatusBarStates.QuestInformation);
                FinishQuest();
            }
        }
    }

    private void LeaveAction()
    {
        // Does nothing unless the character is flying; in that case _playerIsInTrigger also stays
        // set.
        if(GameManager.gameManager.localCharacter.flightState != FlightControlled.Flight_States.flight)
        {
            return;
        }

        _playerTriggerStayed = false;

        Singleton<AudioObject>.Instance.Audio.Play_SFX(sfx_LeaveToPlay);
        
        // The leave animation is skipped while the quest is ReadyToFinish.
        if(Singleton<Pip_QuestController>.Instance.ActiveQuest == null || Singleton<Pip_QuestController>.Instance.ActiveQuest.progress != QuestProgress.ReadyToFinish)
        {
            PlayAnimation(_LeaveAnimation);
        }

        if (Singleton<Pip_QuestController>.Instance.ActiveQuest != null && Singleton<Pip_QuestController>.Instance.ActiveQuest.progress == QuestProgress.Active && !_exitWithNewQuest)
        {
            // True while now is at most 3 seconds after _startMoment. For example, a quest given
            // at 10.0 s and left at 12.0 s gives 1.0 >= 0, so the fly-away line shows; leaving at
            // 14.0 s gives -1.0, so it does not.
            if (_startMoment.AddSeconds(_TimeWithinToGetAnnoyed).Subtract(DateTime.Now).TotalSeconds >= 0)
            {
                Singleton<GameManager>.Instance.gameUI.ui_dialog.OpenDialog(questCatalog.QuestGiver_Icon, Singleton<GameManager>.Instance.dialog.GetMoodFlyAwayStart(questCatalog.RobotName_ID), questCatalog.QuestCatalog_Color);
            }
        }
        else if(Singleton<Pip_QuestController>.Instance.ActiveQuest != null && Singleton<Pip_QuestController>.Instance.ActiveQuest.progress == QuestProgress.Finish)
        {
            if (_finishMoment.AddSeconds(_TimeWithinToGetAnnoyed).Subtract(DateTime.Now).TotalSeconds >= 0)
            {
                Singleton<GameManager>.Instance.gameUI.ui_dialog.OpenDialog(questCatalog.QuestGiver_Icon, Singleton<GameManager>.Instance.dialog.GetMoodFlyAwayComplete(questCatalog.RobotName_ID), questCatalog.QuestCatalog_Color);
            }
        }

        // Any chosen quest marks later exits as not new, so the start mood line shows at most once
        // per activation.
        if (Singleton<Pip_QuestController>.Instance.ActiveQuest != null)
        {
            _exitWithNewQuest = true;
        }

        _playerIsInTrigger = false;
    }
    
    public void ActivateQuest()
    {
        // Called from ResetQuest and by the tutorial robot on entry.
        _startMoment = DateTime.Now;
        _exitWithNewQuest = false;
        Singleton<Pip_QuestController>.Instance.SetQuestOwner(this);
    }

    private void FinishQuest()
    {
        _inTriggerTimer = 0;

        // Finishes only once: returns when no quest is chosen or the quest is already in Finish.
        if (Singleton<Pip_QuestController>.Instance.ActiveQuest == null || Singleton<Pip_QuestController>.Instance.ActiveQuest.progress == QuestProgress.Finish)
        {
            return;
        }

        _finishMoment = DateTime.Now;

        if (IsTutorialRobot)
        {
            GameManager.gameManager.uiAnimation.OpenUIPanel(GameManager.gameManager.gameUI.CurrencyPanel, -400);
        }

        if (_QuestFinishAnimation != null)
        {
            // The finish animation plays once, then talk is queued after it on the same track.
            skeleton.state.SetAnimation(0, _QuestFinishAnimation, false);
            skeleton.state.AddAnimation(0, _TalkAnimation, false, 0f);
        }

        if (FinishParticles != null)
        {
            FinishParticles.Emit(100);
        }
    }

    /// <summary>
    /// Loads catalog data lazily if no save is present, then caches the catalog's answer in
    /// _isActive.
    /// </summary>
    public bool IsActivated()
    {
        if(questCatalog.save == null)
        {
            questCatalog.LoadData();
        }

        if (questCatalog.IsActivated())
        { 
            _isActive = true;
            return true;
        }
        else
        {
            _isActive = false;
            return false;
        }
        
    }
    
    /// <summary>
    /// A catalog change marks the visit as having a new quest and, if the player is inside, re-runs
    /// entry so the giver reacts at once.
    /// </summary>
    public void CatalogStatusUpdate()
    {
        if(Singleton<Pip_QuestController>.Instance.ActiveQuest != null)
        {
            _exitWithNewQuest = true;
        }

        if(_playerIsInTrigger)
        {
            EnterAction();
        }
    }

    /// <summary>
    /// An omitted name falls back to _TalkAnimation, and a null name leaves the current animation
    /// playing. By default it loops on track 0.
    /// </summary>
    public void PlayAnimation(string _animationName = "", bool _loop = true, int _track = 0)
    {
        if(_animationName  == string.Empty)
        {
            _animationName    = _TalkAnimation;
        }

        if (_animationName != null)
        {
            skeleton.state.SetAnimation(_track, _animationName, _loop); 
        }
    }

    /// <summary>
    /// Waits until _t seconds pass or a touch arrives after the first second. For example, with _t
    /// at 5, a tap at 0.5 s is ignored and one at 1.2 s ends the wait.
    /// </summary>
    IEnumerator TimeOrTap(float _t)
    {
        float _timer        = 0;
        bool _finish        = false;

        while(_finish == false)
        {
            _timer += Time.deltaTime;
            if(_timer >= _t)
            {
                _finish = true;
            }

            if(_timer > 1 && GameManager.gameManager.IsTouched)
            {
                _finish = true;
            }

            yield return null;

        }
    }

}
