/*
 * Builds the level-select list from a LevelData_Catalogus. Each button index that has a level is
 * shown, and only indices up to the saved last unlocked level are clickable. A click loads that
 * level's header, quest overview and PersistantData.LevelToPlay, then raises OnClicked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class UI_LevelSelect : MonoBehaviour
{
    public delegate void ClickAction();
    public event ClickAction OnClicked;

    public UI_QuestOverview ui_QuestOverview;
    public UI_LevelButton[] ui_levelButtons;
    public LevelData_Catalogus levelCat;
    public TextMeshProUGUI HeaderTextField;

    private int lastFinishedLevel;

    private void Awake()
    {
        lastFinishedLevel = SaveLoad.LoadNewUnlockedLevels();
    }

    void Start()
    {
        SetupLevelButtons();
    }

    void SetupLevelButtons()
    {
        for(int n = 0; n < ui_levelButtons.Length; n++)
        {
            if (levelCat.HaveLevel(n))
            {
                ui_levelButtons[n].gameObject.SetActive(true);
                Button _button = ui_levelButtons[n].GetComponent<Button>();
                

                if(n <= lastFinishedLevel)
                {
                    _button.interactable = true;
                    // The for loop's n is a single variable shared by all iterations, so capturing
                    // it directly would give every button the final value; the copy gives each
                    // listener its own index.
                    int _tempID = n;
                    _button.onClick.AddListener(() =>
                    {
                        LoadLevelData(_tempID);
                        if(OnClicked != null)
                        {
                            OnClicked();
                        }
                    });
                }
                else
                {
                    _button.interactable = false;
                }
            }
            else
            {
                ui_levelButtons[n].gameObject.SetActive(false);
            }
        }
    }

    public void LoadLevelData(int _id)
    {
        if (_id <= lastFinishedLevel)
        {
            // The header numbers levels from 1, so index 0 shows "1. " followed by the level's
            // name.
            HeaderTextField.text = (_id + 1) + ". " + levelCat.GetLevelData(_id).Name;
            ui_QuestOverview.LoadQuestOverview(levelCat.GetLevelData(_id));
            PersistantData.LevelToPlay = levelCat.GetLevelData(_id).Level;
        }
    }
}
