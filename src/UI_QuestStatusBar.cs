/*
 * Drives one quest row through five display states (Locked, NewQuest, Active, Activation and
 * Highlight) by switching frames, buttons and panels in SetState. Callers load content in one of
 * three ways: LoadQuestData takes a fresh quest from a catalog or falls back to Locked, LoadQuest
 * shows a given quest and listens for its status changes, and LoadLockedQuest shows Locked
 * directly. CheckQuestState maps the catalog's availability and the quest's progress onto a state.
 * It is also the handler for the quest's status-changed event, while UpdateCounter handles its
 * progress event. Locked runs a once-per-second countdown coroutine. Active, Activation, Highlight
 * and every counter update raise OnStatusNotification for outside listeners.
 */
using System;
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UI_QuestStatusBar : MonoBehaviour
{
    private CanvasGroup _canvasgroup;

    [Header("Generics")]
    [SerializeField]
    public TextMeshProUGUI textField;

    public Color DarkBlue;
    public Color LockedColor;
    public Color Yellow;

    public Sprite LockedIcon;

    public Color QuestColor;

    [Header("FullFrame")]

    [SerializeField]
    public Image QuestIcon;

    [SerializeField]
    public Image FullFrame;

    [Header("SmallFrame")]

    [SerializeField]
    public Image SmallFrame;

    [SerializeField]
    public GameObject TimeboxFrame;

    [SerializeField]
    public Button UnlockButton;

    [SerializeField]
    public TextMeshProUGUI unlockTextField;

    [SerializeField]
    public TextMeshProUGUI timeboxTextField;

    [Header("AbortButton")]

    [SerializeField]
    public Button AbortButton;

    [Header("ProgressBox")]

    [SerializeField]
    public GameObject ProgressPanel;

    [SerializeField]
    public TextMeshProUGUI ProgressText;

    [Header("ProgressBox_Activation")]

    [SerializeField]
    public GameObject ProgressPanelActivation;

    [SerializeField]
    public TextMeshProUGUI ProgressTextActivation;

    [Header("RewardPanel")]

    [SerializeField]
    public GameObject RewardPanel;

    [SerializeField]
    public TextMeshProUGUI RewardText;

    /// <summary>
    /// Supplies availability, activation, colours and the robot name, and SetState reads it
    /// whenever a quest is set, so it has to be assigned no later than the quest.
    /// </summary>
    private QuestCatalog questCatalog;

    /// <summary>
    /// The quest whose events this bar listens to; Unsubscribe must run while it still points at
    /// the old quest, before it is replaced.
    /// </summary>
    private PipQuest activeQuest;

    /// <summary>
    /// Written at the end of SetState, so while the switch runs it still holds the previous state.
    /// </summary>
    public QuestBarState state;

    public delegate void StatusNotification();

    /// <summary>
    /// Raised by the Active, Activation and Highlight states and by every UpdateCounter call, so
    /// one Active transition can fire it several times.
    /// </summary>
    public event StatusNotification OnStatusNotification;

    /// <summary>
    /// Shown in the main text while Locked, in place of the quest description.
    /// </summary>
    public string WaitForTime = "Unlock in :";

    #region UnityFunctions

    private void Awake()
    {
        this._canvasgroup = GetComponent<CanvasGroup>();
    }

    #endregion UnityFunctions



    #region Setter/Getter

    /// <summary>
    /// Clears listeners and the countdown, then either takes a new quest from the catalog and shows
    /// NewQuest, or shows Locked and stores the wait time; CheckQuestState then settles the final
    /// state. No status-changed handler is attached here, so later changes to the quest do not
    /// refresh the bar by themselves.
    /// </summary>
    public void LoadQuestData(QuestCatalog _questCatalog)
    {
        Unsubscribe();
        // Stopping by name works because SetState starts the coroutine with the same string name.
        StopCoroutine("UpdateCountdown");
        questCatalog = _questCatalog;

        if (questCatalog.CanGetQuest())
        {
            this.canGetQuest = true;
            activeQuest = questCatalog.GetNewPipQuest();
            SetState(QuestBarState.NewQuest);
        }
        else
        {
            SetState(QuestBarState.Locked);
            this.canGetQuest = false;
            this.timeTillNextQuest = this.questCatalog.TimeBeforeActive();
        }

        CheckQuestState();
    }

    /// <summary>
    /// A null catalog keeps the one loaded earlier, which the Locked countdown then reads every
    /// second.
    /// </summary>
    public void LoadLockedQuest(QuestCatalog _catalog)
    {
        if (_catalog != null)
        {
            questCatalog = _catalog;
        }

        SetState(QuestBarState.Locked);
    }

    public void LoadQuest(PipQuest _quest, QuestCatalog _questCatalog = null)
    {
        // Detaches from the quest that is about to be replaced.
        Unsubscribe();

        if (_questCatalog != null)
        {
            questCatalog = _questCatalog;
        }


        StopCoroutine("UpdateCountdown");
        activeQuest = _quest;

        // This second call runs against the new quest and removes any handlers of this bar it
        // already carries, so the += below cannot attach CheckQuestState twice.
        Unsubscribe();

        if (activeQuest != null)
        {
            // Highlight is provisional; CheckQuestState at the end picks the real state from the
            // quest's progress.
            SetState(QuestBarState.Highlight);
            activeQuest.OnQuestStatusChanged += CheckQuestState;
        }
        else
        {
            SetState(QuestBarState.NewQuest);
        }

        CheckQuestState();
    }

    #endregion Setter/Getter



    #region CountDown


    /// <summary>
    /// Refreshed from the catalog on every countdown tick.
    /// </summary>
    TimeSpan timeTillNextQuest = TimeSpan.MinValue;
    /// <summary>
    /// One cached instance is yielded on every tick instead of allocating a new wait each second.
    /// </summary>
    WaitForSeconds wait = new WaitForSeconds(1);
    bool canGetQuest = true;

    /// <summary>
    /// Loops until stopped by name, rewriting the time box once a second with the catalog's
    /// remaining time.
    /// </summary>
    IEnumerator UpdateCountdown()
    {
        while (true)
        {
            this.timeboxTextField.text = GetFormattedTime();
            yield return this.wait;
        }
    }

    /// <summary>
    /// Formats the countdown as hours and minutes (00h:00)
    /// or, below one hour, as minutes and seconds (00m:00)
    /// </summary>
    private string GetFormattedTime()
    {
        this.timeTillNextQuest = this.questCatalog.TimeBeforeActive();
        string time = string.Empty;
        // Example: 2 h 5 m left gives "02h:05", and 45 m 7 s left gives "45m:07".
        if (this.timeTillNextQuest.TotalHours > 1)
        {
            time = string.Format("{0:D2}h:{1:D2}", this.timeTillNextQuest.Hours,
                                           this.timeTillNextQuest.Minutes);
        }
        else
        {
            time = string.Format("{0:D2}m:{1:D2}", this.timeTillNextQuest.Minutes, this.timeTillNextQuest.Seconds);
        }

        return time;
    }



    #endregion CountDown



    #region LoadUI

    /// <summary>
    /// Sets the state of this panel
    /// </summary>
    public void SetState(QuestBarState _state)
    {

        // SetState always detaches the progress handler first; the CheckQuestState handler added
        // in LoadQuest stays. The Active and Activation cases then attach the progress handler
        // again.
        if (activeQuest != null)
        {
            activeQuest.OnQuestStatusProgress -= UpdateCounter;
            // The description is a format string whose {0} receives the catalog's robot name.
            QuestIcon.color = questCatalog.QuestCatalog_Color;
            string desc = string.Format(activeQuest.Description, questCatalog.RobotName_Fancy);
            textField.text = desc;
            RewardText.text = activeQuest.Reward.ToString();
        }

        switch (_state)
        {
            case QuestBarState.Locked:

                textField.color = Yellow;

                FullFrame.gameObject.SetActive(false);
                FullFrame.color = DarkBlue;

                SmallFrame.gameObject.SetActive(true);
                SmallFrame.color = LockedColor;

                UnlockButton.gameObject.SetActive(true);
                // Unlocking costs 1 hard currency, so the button can be clicked only when that
                // amount can be paid.
                UnlockButton.interactable = Globals.GameGlobals.ui_perm.ui_currency.CanPayHardcurrency(1);
                TimeboxFrame.gameObject.SetActive(true);
                unlockTextField.gameObject.SetActive(true);
                timeboxTextField.gameObject.SetActive(true);

                RewardPanel.SetActive(false);
                AbortButton.gameObject.SetActive(false);

                ProgressPanel.SetActive(false);
                ProgressPanelActivation.SetActive(false);

                // Listeners are cleared first because SetState can run many times on one bar, and
                // each call would otherwise add another UnlockQuest handler.
                UnlockButton.onClick.RemoveAllListeners();
                UnlockButton.onClick.AddListener(
                  () =>
                  {
                      UnlockQuest();
                  });

                // Replaces the quest description written above.
                textField.text = this.WaitForTime;

                QuestIcon.sprite = LockedIcon;
                QuestIcon.color = DarkBlue;

                // Started by string name so that StopCoroutine("UpdateCountdown") in the load
                // methods can stop it.
                StartCoroutine("UpdateCountdown");
                break;

            case QuestBarState.NewQuest:

                FullFrame.gameObject.SetActive(true);
                FullFrame.color = DarkBlue;

                SmallFrame.gameObject.SetActive(false);
                SmallFrame.color = DarkBlue;

                textField.color = Yellow;

                UnlockButton.gameObject.SetActive(false);
                TimeboxFrame.gameObject.SetActive(false);
                unlockTextField.gameObject.SetActive(false);
                timeboxTextField.gameObject.SetActive(false);

                RewardPanel.SetActive(true);
                AbortButton.gameObject.SetActive(false);

                ProgressPanel.SetActive(false);
                ProgressPanelActivation.SetActive(false);
                break;

            case QuestBarState.Active:

                if (activeQuest != null)
                {
                    // Removing before adding keeps a single UpdateCounter subscription from this
                    // bar, however often the state is entered.
                    activeQuest.OnQuestStatusProgress -= UpdateCounter;
                    activeQuest.OnQuestStatusProgress += UpdateCounter;
                }

                // Active reads the quest's icon here, so this state needs a loaded quest.
                QuestIcon.sprite = activeQuest.Icon;
                QuestIcon.color = Yellow;

                FullFrame.gameObject.SetActive(false);
                FullFrame.color = Yellow;

                SmallFrame.gameObject.SetActive(true);
                SmallFrame.color = DarkBlue;

                textField.color = Yellow;

                UnlockButton.gameObject.SetActive(false);
                TimeboxFrame.gameObject.SetActive(false);
                unlockTextField.gameObject.SetActive(false);
                timeboxTextField.gameObject.SetActive(false);

                RewardPanel.SetActive(false);
                AbortButton.gameObject.SetActive(true);
                AbortButton.onClick.RemoveAllListeners();
                AbortButton.onClick.AddListener(
                ()=>
                    {
                        AbortQuest();
                    }
                );

                ProgressPanel.SetActive(true);
                ProgressPanelActivation.SetActive(false);

                if (OnStatusNotification != null)
                    OnStatusNotification();

                // Fills both progress texts at once instead of waiting for the next progress
                // event.
                this.UpdateCounter();
                break;

            case QuestBarState.Activation:

                if (activeQuest != null)
                {
                    activeQuest.OnQuestStatusProgress -= UpdateCounter;
                    activeQuest.OnQuestStatusProgress += UpdateCounter;
                }

                this.QuestIcon.sprite = activeQuest.Icon;
                this.QuestIcon.color = this.Yellow;

                this.FullFrame.gameObject.SetActive(true);
                this.FullFrame.color = DarkBlue;

                this.SmallFrame.gameObject.SetActive(false);
                this.SmallFrame.color = DarkBlue;

                textField.color = Yellow;

                UnlockButton.gameObject.SetActive(false);
                TimeboxFrame.gameObject.SetActive(false);
                unlockTextField.gameObject.SetActive(false);
                timeboxTextField.gameObject.SetActive(false);

                RewardPanel.SetActive(false);
                // The abort button stays hidden in this state, although its click handler is
                // rewired below.
                AbortButton.gameObject.SetActive(false);
                AbortButton.onClick.RemoveAllListeners();
                AbortButton.onClick.AddListener(
                () =>
                {
                    AbortQuest();
                }
                );

                ProgressPanel.SetActive(false);
                ProgressPanelActivation.SetActive(true);

                if (OnStatusNotification != null)
                    OnStatusNotification();

                string desc = string.Format(activeQuest.Description, questCatalog.RobotName_Fancy);
                textField.text = desc;

                this.UpdateCounter();
                break;


            case QuestBarState.Highlight:

                // Inverted palette: a yellow full frame with dark-blue text, with the reward panel
                // shown.
                FullFrame.gameObject.SetActive(true);
                FullFrame.color = Yellow;

                SmallFrame.gameObject.SetActive(false);
                SmallFrame.color = Yellow;

                textField.color = DarkBlue;

                UnlockButton.gameObject.SetActive(false);
                TimeboxFrame.gameObject.SetActive(false);
                unlockTextField.gameObject.SetActive(false);
                timeboxTextField.gameObject.SetActive(false);

                RewardPanel.SetActive(true);
                AbortButton.gameObject.SetActive(false);

                ProgressPanel.SetActive(false);
                ProgressPanelActivation.SetActive(false);

                if (OnStatusNotification != null)
                    OnStatusNotification();
                break;

            default:
                break;
        }

        state = _state;
    }


    /// <summary>
    /// With no catalog quest available it shows Locked. Otherwise an Active quest gives Active or
    /// Activation depending on catalog activation, NotActive gives NewQuest and ReadyToFinish gives
    /// Highlight. Finish only drops the listeners and leaves the display as it is, and with no
    /// quest nothing changes.
    /// </summary>
    public void CheckQuestState()
    {
        if (!questCatalog.CanGetQuest())
        {
            SetState(QuestBarState.Locked);
        }
        else if (activeQuest != null)
        {
            if (activeQuest.progress == QuestProgress.Active)
            {
                if (questCatalog.IsActivated())
                {
                    this.SetState(QuestBarState.Active);
                }
                else
                {
                    this.SetState(QuestBarState.Activation);
                }

                // SetState has already refreshed the counter, so this is a second refresh and a
                // second notification.
                this.UpdateCounter();
            }
            else if (activeQuest.progress == QuestProgress.NotActive)
            {
                this.SetState(QuestBarState.NewQuest);
            }
            else if (activeQuest.progress == QuestProgress.Finish)
            {
                Unsubscribe();
            }
            else if (activeQuest.progress == QuestProgress.ReadyToFinish)
            {
                this.SetState(QuestBarState.Highlight);
            }
        }
    }

    /// <summary>
    /// Writes Delivered/Target (3 of 10 gives "3/10") into both the active and the activation
    /// progress texts, since either panel may be showing; it needs activeQuest set.
    /// </summary>
    public void UpdateCounter()
    {
        string deliveredText = string.Format("{0}/{1}", activeQuest.Delivered, activeQuest.Target);
        ProgressText.text = deliveredText;
        ProgressTextActivation.text = deliveredText;

        if (OnStatusNotification != null)
            OnStatusNotification();
    }

    #endregion LoadUI



    /// <summary>
    /// Drops the quest listeners on disable; only LoadQuest, or entering Active or Activation,
    /// attaches them again.
    /// </summary>
    private void OnDisable()
    {
        Unsubscribe();
    }



    #region QuestActions

    /// <summary>
    /// Listeners are removed before the quest is set back to NotActive, so this bar stops reacting
    /// to that quest; the global information panel is told first.
    /// </summary>
    public void AbortQuest()
    {
        Unsubscribe();
        GameManager.gameManager.gameUI.ui_questInformation.SetState(QuestStatusBarStates.QuestCancelled);
        activeQuest.SetQuestProgress(QuestProgress.NotActive);
    }


    /// <summary>
    /// Opens a confirmation dialog; only the Unlock choice goes on to UnlockQuestStep2, and both
    /// choices close the dialog.
    /// </summary>
    public void UnlockQuest()
    {

        var confirmPanel = Singleton<UI_Confirm>.Instance;

        EventButton unlock = new EventButton()
        {
            action = () =>
            {
                UnlockQuestStep2();
                confirmPanel.ClosePanel();
            },
            buttonTitle = "Unlock"
        };

        EventButton cancel = new EventButton()
        {
            action = () =>
            {
                confirmPanel.ClosePanel();
            },
            buttonTitle = "Cancel"
        };

        string message = "Unlock level now for 1?";

        confirmPanel.Confirm(message, unlock, cancel);
    }

    /// <summary>
    /// Unlocks through the catalog and then reloads it, so that if a quest is now available a new
    /// one is taken and shown.
    /// </summary>
    public void UnlockQuestStep2()
    {
        Unsubscribe();
        this.questCatalog.UnlockNew();
        LoadQuestData(this.questCatalog);
    }

    /// <summary>
    /// False when no catalog is loaded; otherwise the catalog's own answer.
    /// </summary>
    public bool IsActivated()
    {
        if (questCatalog != null)
        {
            if (questCatalog.IsActivated())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Removing a delegate that was never added has no effect in C#, so this can run any number of
    /// times.
    /// </summary>
    void Unsubscribe()
    {
        if (activeQuest != null)
        {
            activeQuest.OnQuestStatusProgress -= UpdateCounter;
            activeQuest.OnQuestStatusChanged -= CheckQuestState;
        }
    }

    #endregion QuestActions



}
