/*
 * Drives one level button on the level-select screen from its LevelData and saved LevelData_Save.
 * LoadLevelButton loads the saved score and the last unlocked level. SetState then compares
 * UnlockAfterStage with that level to choose a LevelButtonState, which SwitchState paints onto the
 * circle, centre icon and text. SetSelected and DeSelect spin and scale the circle and swap the
 * text between the level name and the score, and DeSelect reapplies the state afterwards. The
 * timer state runs a coroutine that counts down the first quest catalog's wait once a second and
 * unlocks the button when the wait reaches zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using TMPro;

public class UI_LevelButton : MonoBehaviour
{
    [Header("StageData")]
    public LevelData lvld;
    public LevelData_Save _levelDataSave;
    public int UnlockAfterStage;
    public TextMeshPro mainText;

    [Header("Circle")]
    public GameObject _CircleMainObject;
    public SpriteRenderer _circle;
    public SpriteRenderer _centerIcon;

    [Header("Ref")]
    public Sprite Circle_NotSelected;
    public Sprite Circle_Selected;
    public Sprite Locked_Icon;
    public Sprite Time_Icon;
    public Sprite NewQuest_Icon;
    public Color LockColor;
    public Color BaseColor;
    public Color SelectedColor;

    // private vars
    int lastFinishedLevel;
    Vector3 startPos;
    Vector3 _circle_startScale;
    UI_LevelSelectManager ui_levelmanager;
    Coroutine _keepActive = null;
    WaitForSeconds _1s;
    bool _isSelected = false;

    public QuestType StageQuestType = QuestType.Pickup;

    [Header("TXT")]
    public string NewQuest = "Need help!";
    public string Unlock = "Unlock";
    public string NewLevel = "New!";
    string _tScore = string.Empty;

    public enum LevelButtonState
    {
        Unlocked, Locked_Available, Locked_Unavailable, Unlocked_Timer
    };
    public LevelButtonState _state = LevelButtonState.Locked_Unavailable;

    void Awake()
    {
        lastFinishedLevel = SaveLoad.LoadNewUnlockedLevels();
        _circle_startScale = _CircleMainObject.transform.localScale;
    }

    public void LoadLevelButton(UI_LevelSelectManager _lvlManager)
    {
        ui_levelmanager = _lvlManager;
        // Read again here, so SetState uses the value current at load time rather than the one
        // read in Awake.
        lastFinishedLevel = SaveLoad.LoadNewUnlockedLevels();
        
        _levelDataSave = SaveLoad.LoadLevelData(lvld.Area, lvld.Level);

        // A score is copied only when it is zero or more; otherwise _tScore is left unchanged.
        if(StageQuestType == QuestType.Pickup)
        {
            if(_levelDataSave.Q_Pickup_Score >= 0)
                _tScore = _levelDataSave.Q_Pickup_Score.ToString();
        }
        else if (StageQuestType == QuestType.TimeTrial)
        {
            if(_levelDataSave.Q_Time_Score >= 0)
                _tScore = _levelDataSave.Q_Time_Score.ToString();
        }

        SetState();
    }

    public void SetState()
    {
        // With lastFinishedLevel 4, an UnlockAfterStage of 3 or 4 is Unlocked, 5 is the next
        // stage, and 6 or more is Locked_Unavailable. The next stage stays Locked_Available only
        // if it is already in that state, and this method never chooses Unlocked_Timer.
        if (UnlockAfterStage <= lastFinishedLevel)
        {
            SwitchState(LevelButtonState.Unlocked);
        }
        else if(UnlockAfterStage == lastFinishedLevel + 1)
        {
            if(_state == LevelButtonState.Locked_Available)
            {
                SwitchState(LevelButtonState.Locked_Available);
            }
            else
            {
                SwitchState(LevelButtonState.Locked_Unavailable);
            }
        }
        else if(UnlockAfterStage >= lastFinishedLevel + 2)
        {
            SwitchState(LevelButtonState.Locked_Unavailable);
        }
    }

    public void SwitchState(LevelButtonState _newState)
    {
        // Each call first resets to a base look, with the icon shown, base colours and the
        // unselected circle, so each case sets only what differs.
        _circle.transform.DOKill(true);
        _centerIcon.gameObject.SetActive(true);
        mainText.color = BaseColor;
        _circle.sprite = Circle_NotSelected;
        _circle.color = BaseColor;
        _circle.gameObject.SetActive(true);

        switch (_newState)
        {
            case LevelButtonState.Unlocked:
                mainText.color = BaseColor;
                mainText.text = _tScore;
                _centerIcon.gameObject.SetActive(false);
                _centerIcon.color = LockColor;
                _circle.color = BaseColor;
                break;
            case LevelButtonState.Locked_Available:
                _centerIcon.gameObject.SetActive(true);
                _centerIcon.sprite = NewQuest_Icon;
                _centerIcon.color = Color.white;
                _circle.color = SelectedColor;
                _circle.gameObject.SetActive(true);
                mainText.color = SelectedColor;
                mainText.text = _tScore;
                break;
            case LevelButtonState.Locked_Unavailable:
                _centerIcon.gameObject.SetActive(true);
                _centerIcon.sprite = Locked_Icon;
                _centerIcon.color = LockColor;
                _circle.color = LockColor;
                _circle.gameObject.SetActive(false);
                mainText.text = string.Empty;
                break;
            // The clock icon is shown, but the text is left to KeepTimerActive, which is restarted
            // if it is already running.
            case LevelButtonState.Unlocked_Timer:
                _centerIcon.sprite = Time_Icon;
                _centerIcon.color = LockColor;
                _circle.color = BaseColor;
                if (_keepActive != null)
                {
                    StopCoroutine(_keepActive);
                }
                _keepActive = StartCoroutine(KeepTimerActive());
                break;
        }

        _state = _newState;
    }

    public void SetSelected()
    {
        _circle.transform.DOKill(true);
        // Selecting makes one full turn over 20 seconds with OutBack easing, scales the circle
        // group to 1.35 times its start scale in 0.25s, and shows the level name.
        _circle.transform.DOLocalRotate(new Vector3(0, 0, 360), 20, RotateMode.FastBeyond360).SetEase(Ease.OutBack);
        _circle.sprite = Circle_Selected;
        _circle.color = SelectedColor;
        mainText.color = SelectedColor;


        // DOKill without true stops the scale tween where it is, so a quick select or deselect
        // starts from the current size.
        _CircleMainObject.transform.DOKill();
        _CircleMainObject.transform.DOScale(_circle_startScale.x * 1.35f, 0.25f);

        _isSelected = true;
        mainText.text = lvld.Name;
    }
    public void DeSelect()
    {
        _circle.transform.DOKill(true);
        // Deselecting spins the other way over 35 seconds and scales back to the start scale over
        // 0.5s; SetState then restores the state's text and colours.
        _circle.transform.DOLocalRotate(new Vector3(0, 0, -360), 35, RotateMode.FastBeyond360).SetEase(Ease.OutCirc);
        _circle.sprite = Circle_NotSelected;
        _circle.color = BaseColor;
        mainText.color = BaseColor;


        _CircleMainObject.transform.DOKill();
        _CircleMainObject.transform.DOScale(_circle_startScale.x, 0.5f);

        _isSelected = false;
        SetState();
    }

    public void Selected()
    {
        // Only an unselected button reapplies its state, so a selected one keeps its name and
        // colours.
        if(!_isSelected)
        {
            SetState();
        }
    }

    string GetFormattedTime(TimeSpan timeTillNextQuest)
    {
        string result = string.Empty;
        // More than one hour shows hours and minutes, so 2h 5m 30s gives "02h:05"; otherwise
        // minutes and seconds, so 4m 7s gives "04m:07". Hours holds only the part below a day, so
        // 26h 10m prints "02h:10".
        if (timeTillNextQuest.TotalHours > 1)
        {
            result = string.Format("{0:D2}h:{1:D2}", timeTillNextQuest.Hours, timeTillNextQuest.Minutes);
        }
        else
        {
            result = string.Format("{0:D2}m:{1:D2}", timeTillNextQuest.Minutes, timeTillNextQuest.Seconds);
        }

        return result;
    }

    public void UnlockButton()
    {
        if (_keepActive != null)
        {
            StopCoroutine(_keepActive);
        }

        // The centre icon punches its scale by half its size over 1.5s and fades out over 1s, then
        // the state is refreshed unless the button is selected.
        _centerIcon.gameObject.SetActive(true);
        _centerIcon.color = LockColor;
        Vector3 _punchScale = _centerIcon.transform.localScale * 0.5f;
        _centerIcon.transform.DOPunchScale(_punchScale, 1.5f, 2, 0.5f).SetEase(Ease.InOutBack).OnComplete(() =>
        {
        });
        _centerIcon.DOFade(0, 1);

        if(!_isSelected)
        {
            SetState();
        }
    }

    IEnumerator KeepTimerActive()
    {
        // The wait is re-read from the first entry of lvld.LevelQuestCatalogs on every tick, so
        // that list needs at least one entry.
        _1s = new WaitForSeconds(1);
        while (lvld.LevelQuestCatalogs[0].TimeBeforeActive().TotalSeconds > 0)
        {
            mainText.text = GetFormattedTime(lvld.LevelQuestCatalogs[0].TimeBeforeActive());
            yield return _1s;
        }

        UnlockButton();
    }
}
