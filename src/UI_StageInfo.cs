using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// The level map's panel for the chosen stage and quest, with the play button. For a time trial
/// the caller shows the best time in ui_leaderboardPanel afterwards.
/// </summary>
public class UI_StageInfo : MonoBehaviour
{
    public GameObject mainPanel;
    public UI_LeaderboardPanel ui_leaderboardPanel;

    [Header("Info")]
    public TextMeshProUGUI levelName;
    public TextMeshProUGUI levelSubText;
    public TextMeshProUGUI questText;
    public Image questIcon;

    [Header("Buttons")]
    public Button playButton;

    void Awake()
    {
        mainPanel.SetActive(false);
    }

    public void OpenLevelInfoPanel(LevelData _levelData, PipQuest _quest, bool _showPlayButton)
    {
        levelName.text = _levelData.Name;
        levelSubText.text = _levelData.SubText;
        questText.text = GetQuestText(_levelData, _quest);
        questIcon.sprite = _quest.Icon;

        playButton.gameObject.SetActive(_showPlayButton);
        playButton.interactable = !_levelData.IsDisabled;

        // Another quest's best time must not stay on screen.
        ui_leaderboardPanel.ClosePanel(true);

        Globals.GameGlobals.ui_perm.ui_animation.OpenUIPanel(mainPanel, 1000);
    }

    /// <summary>
    /// The level's own text for its pickup, time trial and puzzle quests; the quest's description
    /// for the others.
    /// </summary>
    string GetQuestText(LevelData _levelData, PipQuest _quest)
    {
        switch (_quest.type)
        {
            case QuestType.Pickup:
                return _levelData.Text_PickupQuest;
            case QuestType.TimeTrial:
                return _levelData.Text_TimeTrialQuest;
            case QuestType.Puzzle:
                return _levelData.Text_PuzzleQuest;
            default:
                return _quest.Description;
        }
    }

    public void ClosePanel()
    {
        ui_leaderboardPanel.ClosePanel();
        Globals.GameGlobals.ui_perm.ui_animation.CloseUIPanel(mainPanel, Vector2.down, false, true, 1000);
    }

    /// <summary>
    /// Plays PersistantData.LevelDataToPlay, which the level map set with the stage. A play costs
    /// a life; without one the refill dialog opens instead.
    /// </summary>
    public void Play()
    {
        if (!Globals.GameGlobals.energyControl.SpendLifeToPlay())
            return;

        ClosePanel();
        Globals.GameGlobals.ui_managerMenu.SetUIState(UI_MenuStates.Play);
    }
}
