/*
 * Shows a fading text panel that reports quest status messages and custom headers. SetQuestState
 * and SetState take the active quest and a catalog, then LoadContent writes the text for the
 * chosen state and calls OpenPanel. OpenPanel fades the canvas group in and restarts the keepOpen
 * coroutine. That coroutine counts time up to TimetoKeepOpen, fades the group out and then calls
 * ClosePanel. ClosePanel hides the frame and, except during the tutorial, resets the content to
 * the QuestInformation state.
 */
using DG.Tweening;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UI_QuestInformation : MonoBehaviour {

    [Header("ref")]
    public UI_PickupCounterBar ui_pickupCounter;
    public GameObject ui_Text_Frame;
    public UI_QuestInformationBar ui_questInformationsbar;
    public TextMeshProUGUI TextField;
    public GameObject spacer;
    public CanvasGroup group;
    public TextMeshProUGUI SubTextField;

    public GameObject BG_Image;
    [Header("Gameplay")]
    public QuestStatusBarStates questStatus;

    /// <summary>
    /// Seconds the panel has been open; OpenPanel resets it and keepOpen advances it each frame.
    /// </summary>
    public float timer = 0;
    private Coroutine _keepOpen;
    /// <summary>
    /// While true, keepOpen ends at once without closing the frame; CustomHeader sets it and
    /// ClosePanel clears it.
    /// </summary>
    public bool _alwaysOpen = false;

    private PipQuest _localQuest;
    private QuestCatalog _questcatalog;

    [Header("Messages")]
    public string Msg_QuestStarted = string.Empty;
    public string Msg_QuestComplete = string.Empty;
    public string Msg_QuestCancelled = string.Empty;
    public string Msg_QuestReward = string.Empty;
    public string Msg_QuestNotYetAvailable = string.Empty;
    [TextArea]
    public string Msg_SubText_QuestNotYetAvailable = string.Empty;
    public string Msg_QuestInProgress = string.Empty;
    [TextArea]
    public string Msg_SubText_QuestInProgress = string.Empty;
    public string Msg_SubText_StartInformation = string.Empty;
    public string Msg_StartInformation = string.Empty;
    public string Msg_TutorialStarted = string.Empty;

    public float TimetoKeepOpen = 2f;


	/// <summary>
	/// ClosePanel runs here, so the panel starts hidden and every reference it touches must already
	/// be assigned.
	/// </summary>
	void Awake() 
	{
        ClosePanel();
	}

    void Start()
    {

    }
	
	public void SetQuestState(QuestCatalog _questcat,QuestStatusBarStates _state)
	{
        // The active quest is taken even when the catalog is null, so LoadContent can still fall
        // back to its raw Description.
        _localQuest = Singleton<Pip_QuestController>.Instance.ActiveQuest;
        LoadContent(_questcat, _state);

	}

    public void SetState(QuestStatusBarStates _state)
	{
        TextField.gameObject.SetActive(true);
        spacer.SetActive(true);

        QuestCatalog _questCat = null;
        // The quest and its catalog are read only when the whole chain is present; otherwise a
        // null catalog is passed and the previous _localQuest is kept.
        if (GameManager.gameManager != null && GameManager.gameManager.pip_questController != null 
            && GameManager.gameManager.pip_questController._QuestOwner != null && GameManager.gameManager.pip_questController.ActiveQuest != null)
        {
            _localQuest = GameManager.gameManager.pip_questController.ActiveQuest;
            _questCat = GameManager.gameManager.pip_questController._QuestOwner.questCatalog;
        }
        LoadContent(_questCat, _state);
	}

    private void LoadContent(QuestCatalog _questcat, QuestStatusBarStates _state)
    {
        TextField.gameObject.SetActive(true);
        spacer.SetActive(true);
        _questcatalog = _questcat;
        string _text = null;
        if (_questcat != null)
        {
            // The description is used as a format string, with RobotName_Fancy filling any {0}
            // placeholder.
            _text = string.Format(_localQuest.Description,_questcat.RobotName_Fancy);
        }
        
        switch (_state)
        {
            case QuestStatusBarStates.QuestStarted:
                // With no catalog, _text is null and the unformatted description is shown.
                TextField.text = _text ?? _localQuest.Description;
                break;
            case QuestStatusBarStates.QuestCompleted:
                TextField.text = Msg_QuestComplete;
                break;
            case QuestStatusBarStates.QuestCancelled:
                TextField.text = Msg_QuestCancelled;
                break;
            case QuestStatusBarStates.QuestReward:
                // The reward text is assigned but its field and the spacer are hidden.
                TextField.gameObject.SetActive(false);
                spacer.SetActive(false);
                TextField.text = Msg_QuestReward;
                break;
            case QuestStatusBarStates.QuestInformation:

                // Without a quest, the text field keeps whatever it showed before.
                if (_localQuest != null)
                {
                    TextField.gameObject.SetActive(false);
                    spacer.SetActive(false);
                }
                
                break;
            case QuestStatusBarStates.QuestInProgress:
                SubTextField.gameObject.SetActive(true);
                SubTextField.text = Msg_SubText_QuestInProgress;
                TextField.text = Msg_QuestInProgress ;
                break;
            case QuestStatusBarStates.QuestNotAvailable:
                SubTextField.gameObject.SetActive(true);
                SubTextField.text = Msg_SubText_QuestNotYetAvailable;
                TextField.text = Msg_QuestNotYetAvailable;
                break;
            case QuestStatusBarStates.StartInformation:
                SubTextField.gameObject.SetActive(true);
                SubTextField.text = Msg_SubText_StartInformation;
                TextField.text = Msg_StartInformation;
                break;
            case QuestStatusBarStates.TutorialStart:
                SubTextField.gameObject.SetActive(false);
                TextField.text = Msg_TutorialStarted;
                break;
            default:
                break;
        }
        
        questStatus = _state;
        OpenPanel();
    }

    public void updateCounter() 
    {
    }

    public void OpenPanel()
    {
        // Any running keepOpen is stopped, so each open restarts the full countdown.
        if (_keepOpen != null) 
        {
            StopCoroutine(_keepOpen);
        }
        timer = 0;
        ui_Text_Frame.SetActive(true);
        _keepOpen = StartCoroutine(keepOpen());
        // Completing the running tween first keeps an earlier fade from fighting the new fade-in.
        group.DOKill(true);
        group.DOFade(1, 0.5f);
    }
    public void ClosePanel() 
    {
        SubTextField.gameObject.SetActive(false);
        group.alpha = 0;
        if (questStatus != QuestStatusBarStates.TutorialStart)
        {
            SetState(QuestStatusBarStates.QuestInformation);
            // SetState opens the panel again; its fade-in must not undo the close.
            group.DOKill();
        }
        // This also stops the coroutine that SetState has just started through OpenPanel.
        if (_keepOpen != null)
        {
            StopCoroutine(_keepOpen);
        }
        ui_Text_Frame.SetActive(false);
        _alwaysOpen = false;
        if (BG_Image != null)
        {
            BG_Image.SetActive(false);
        }
    }

    void OnDisable()
    {
    }
    IEnumerator keepOpen() 
    {
        // A completed quest keeps the loop running past the limit until the reward state replaces
        // it.
        while (!_alwaysOpen && (timer < TimetoKeepOpen || questStatus == QuestStatusBarStates.QuestCompleted))
        {
            timer += Time.deltaTime;
            // With the default limit of 2, the reward message is loaded at 1.9 seconds;
            // LoadContent then reopens the panel and resets the timer.
            if (timer >= TimetoKeepOpen - 0.1f && questStatus == QuestStatusBarStates.QuestCompleted)
            {
                LoadContent(_questcatalog, QuestStatusBarStates.QuestReward);
            }
            yield return null;
        }

        group.DOKill(true);
        group.DOFade(0,0.5f);
        // The wait matches the 0.5 second fade, so the frame closes only after it is invisible.
        yield return new WaitForSeconds(0.5f);     
        // Reached only through the loop ending on time; an exit caused by _alwaysOpen leaves the
        // frame active.
        if (timer >= TimetoKeepOpen)
        {
            ClosePanel();
        }
        yield break;

    }

    public void CustomHeader(string _header, bool _spacer = false, string _subtext = "", bool limitOpenTime = true, bool showBackground = false)
    {
        if (_keepOpen != null)
        {
            StopCoroutine(_keepOpen);
        }
        if (BG_Image != null)
        {
            // The background is shown only from here; ClosePanel hides it again.
            BG_Image.SetActive(showBackground);
        }
        
        if (limitOpenTime)
        {
            _alwaysOpen = false;
        }
        else
        {
            _alwaysOpen = true;
        }
        TextField.gameObject.SetActive(true);
        spacer.SetActive(_spacer);
        // An empty subtext hides the sub field instead of showing a blank line.
        if (_subtext != string.Empty)
        {
            SubTextField.gameObject.SetActive(true);
            SubTextField.text = _subtext;
        }
        else
        {
            SubTextField.gameObject.SetActive(false);
        }
        TextField.text = _header;
        OpenPanel();
    }

}
