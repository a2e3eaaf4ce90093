/*
 * Slides the quest panel between three anchor heights: top for the full list, middle for a single
 * quest, bottom when closed. LoadQuestOverview fills up to three status bars from the level's
 * quest catalogs and flags when a new quest can be taken. ShowNewQuest and ShowQuest subscribe
 * PanelUpdated to the first bar's notifications, so status changes move or nudge the panel.
 * OpenPanel and ClosePanel recolor the header, rotate the toggle button and pick a window state.
 * PanelUpdated holds the panel open for a quest ready to finish and briefly peeks it for an active
 * quest while closed.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UI_QuestOverview : MonoBehaviour 
{
    [Header("UI ref")]
    public RectTransform QuestPanel;
    public UIAnimation ui_animation;
    public UI_QuestStatusBar ui_questbar1;
    public UI_QuestStatusBar ui_questbar2;
    public UI_QuestStatusBar ui_questbar3;

    [Header("Panel Top")]
    public Image Icon;
    public Image Line;
    public Color Yellow;
    public Color LightBlue;
    public Color DarkBlue;
    public Sprite ThinEdge;
    public Sprite ThickEdge;
    public TextMeshProUGUI HeaderText;
    public Image NewQuestIcon;

    [Header("Gameplay ref")]
    private LevelData levelData;
    public GameObject PanelButton;
    private Vector2 startAnchor;

    [Header("Panel anchors")]
    public RectTransform TopAnchor;
    public RectTransform MidAnchor;
    public RectTransform BottomAnchor;

    /// <summary>
    /// Records the last requested slide target, even for an unmatched value.
    /// </summary>
    private QuestWindowState state;
    public bool IsInGame;
    public bool disablePanel;
    public bool isOpen = true;

    public Ease slideInEasing = Ease.OutElastic;
    private Vector3 targetRotation = Vector3.zero;

    void SetWindowState(QuestWindowState _newState) 
    {
        // Killing the running slide lets the new target replace it instead of competing with it.
        QuestPanel.DOKill();
        switch (_newState)
        {
            case QuestWindowState.Open_full:
                QuestPanel.DOAnchorPosY(TopAnchor.anchoredPosition.y, 0.5f).SetEase(slideInEasing);
                break;
            case QuestWindowState.Open_single:
                QuestPanel.DOAnchorPosY(MidAnchor.anchoredPosition.y, 0.5f).SetEase(slideInEasing);
                break;
            case QuestWindowState.Closed:
                QuestPanel.DOAnchorPosY(BottomAnchor.anchoredPosition.y, 0.5f).SetEase(slideInEasing);
                break;
            default:
                break;
        }
        
        state = _newState;
    }

	void Awake()
    {
        // Removing a handler that was never added does nothing, so this only clears any earlier
        // subscription.
        ui_questbar1.OnStatusNotification -= PanelUpdated;
	}
	// Use this for initialization
	void Start () 
	{
        ClosePanel();
	}
    public void LoadLevelQuests() 
    {
        if (levelData != null)
        {
            LoadQuestOverview(levelData);
        }
    }
	public void LoadQuestOverview(LevelData _leveldata) 
	{
        ui_questbar1.OnStatusNotification -= PanelUpdated;
        // A null level or the introduction scene hides the panel entirely.
        if (_leveldata == null || _leveldata.SceneName == "LVL_Introduction")
        {
            QuestPanel.gameObject.SetActive(false);
            return;
        }

        QuestPanel.gameObject.SetActive(true);

		levelData = _leveldata;
        bool _newQuestsAvailable = false;
		// Entries 0 to 2 are read, so the array needs at least three slots; a null entry leaves
		// its bar unreloaded.
		if (_leveldata.LevelQuestCatalogs[0] != null)
		{
			ui_questbar1.LoadQuestData(_leveldata.LevelQuestCatalogs[0]);
            if (_leveldata.LevelQuestCatalogs[0].CanGetQuest())
            {
                _newQuestsAvailable = true;
            }
		}
		if (_leveldata.LevelQuestCatalogs[1] != null)
		{
			ui_questbar2.LoadQuestData(_leveldata.LevelQuestCatalogs[1]);
            if (_leveldata.LevelQuestCatalogs[1].CanGetQuest())
            {
                _newQuestsAvailable = true;
            }
		}
		if (_leveldata.LevelQuestCatalogs[2] != null)
		{
			ui_questbar3.LoadQuestData(_leveldata.LevelQuestCatalogs[2]);
            if (_leveldata.LevelQuestCatalogs[2].CanGetQuest())
            {
                _newQuestsAvailable = true;
            }
        }

        if (NewQuestIcon != null)
        {
            if (_newQuestsAvailable)
            {
                NewQuestIcon.gameObject.SetActive(true);
                NewQuestIcon.transform.DOKill(true);
                // Punches the icon's scale by 0.25 for 0.5 seconds with 2 vibrations, to draw
                // attention.
                NewQuestIcon.transform.DOPunchScale(new Vector3(0.25f, 0.25f, 0.25f), 0.5f, 2, 1);
            }
            else
            {
                NewQuestIcon.gameObject.SetActive(false);
            }
        }

        PanelUpdated();
    }

    public void ActivatePanelButton()
    {
        // isOpen starts true, but Start closes the panel, so the first press opens it.
        if (isOpen)
        {
            ClosePanel();
        }
        else
        {
            OpenPanel();
        }
    }


    public void ShowNewQuest(PipQuest _quest, QuestCatalog _cat = null)
    {
        SetWindowState(QuestWindowState.Open_single);
        ui_questbar1.LoadQuest(_quest,_cat);
        // Removed first, so repeated calls keep a single subscription.
        ui_questbar1.OnStatusNotification -= PanelUpdated;
        ui_questbar1.OnStatusNotification += PanelUpdated;
    }
    public void ShowLockedQuest(QuestCatalog _cat)
    {
        SetWindowState(QuestWindowState.Open_single);
        ui_questbar1.LoadLockedQuest(_cat);
    }
    public void ShowQuest(QuestCatalog _cat = null)
    {
        ui_questbar1.LoadQuestData(_cat);
        SetWindowState(QuestWindowState.Open_single);
        ui_questbar1.OnStatusNotification -= PanelUpdated;
        ui_questbar1.OnStatusNotification += PanelUpdated;
    }
    public void OpenPanel()
    {
        if (disablePanel) 
        {
            return;
        }
        // A peek's pending close would shut the panel just opened.
        CancelInvoke("ClosePanel");
        Icon.color = DarkBlue;
        Line.color = LightBlue;
        HeaderText.color = DarkBlue;
        Line.sprite = ThinEdge;
        targetRotation.z = 0;
        PanelButton.transform.DOKill(true);
        PanelButton.transform.DOLocalRotate(targetRotation, 0.5f).SetEase(slideInEasing);
        isOpen = true;
        if (GameManager.gameManager != null)
        {
            // && binds tighter than ||, so this reads: an active quest, or an activated first bar
            // in the Active or Highlight state.
            if (GameManager.gameManager.pip_questController.ActiveQuest != null || ui_questbar1.IsActivated() && (ui_questbar1.state == QuestBarState.Active || ui_questbar1.state == QuestBarState.Highlight))
            {
                if (GameManager.gameManager.pip_questController.ActiveQuest != null)
                {
                    // Bar 1 is refreshed from the quest owner's catalog so the single view shows
                    // the current quest.
                    ui_questbar1.LoadQuestData(GameManager.gameManager.pip_questController._QuestOwner.questCatalog);
                }
                SetWindowState(QuestWindowState.Open_single);
            }
            else
            {
                SetWindowState(QuestWindowState.Open_full);
            }
        }
        else
        {
            SetWindowState(QuestWindowState.Open_full);
        }      
    }
    public void ClosePanel()
    {
        // In game, the header keeps its open colors while closed; only the button rotates.
        if (!IsInGame)
        {
            Icon.color = Yellow;
            Line.color = Yellow;
            HeaderText.color = Yellow;
            Line.sprite = ThickEdge;
        }
        // The button turns to 90 degrees when closed and back to 0 when opened.
        targetRotation.z = 90;
        PanelButton.transform.DOKill(true);
        PanelButton.transform.DOLocalRotate(targetRotation, 0.5f).SetEase(slideInEasing);
        isOpen = false;

        SetWindowState(QuestWindowState.Closed);
    }

	public void PanelUpdated() 
	{
        if (GameManager.gameManager != null &&
            GameManager.gameManager.pip_questController.ActiveQuest != null &&
            GameManager.gameManager.pip_questController.ActiveQuest.progress == QuestProgress.ReadyToFinish)
        {
            // A quest ready to finish keeps the single view up regardless of isOpen.
            SetWindowState(QuestWindowState.Open_single);
        }
        else if (isOpen == false &&
            GameManager.gameManager != null &&
            GameManager.gameManager.pip_questController.ActiveQuest != null &&
            GameManager.gameManager.pip_questController.ActiveQuest.progress == QuestProgress.Active)
        {
            SetWindowState(QuestWindowState.Open_single);
            // The panel peeks for the length of the 0.5 second slide and then closes; OpenPanel
            // cancels this pending call.
            Invoke("ClosePanel", 0.5f);
        }
        else if (QuestPanel != null)
        {
            QuestPanel.transform.DOKill(true);
            // Jumps the panel from its own position to the same spot, 10 units high, twice in 0.5
            // seconds, as a bounce in place.
            QuestPanel.transform.DOLocalJump(QuestPanel.transform.localPosition, 10, 2, 0.5f);
        }
	}

    void OnDisable()
    {
        // Unsubscribing here stops a disabled overview from reacting to the bar's notifications.
        ui_questbar1.OnStatusNotification -= PanelUpdated;
    }
}
