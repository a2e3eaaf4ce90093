/*
 * Keeps the level map buttons in step with saved progress. Awake reads the unlocked level and the
 * newest unlocked level from the save, and the level list from the catalog. Start binds each
 * button to its level data and sets which buttons can be pressed. When the newest unlocked level
 * is ahead of the unlocked one, SetActiveLevel plays a delayed unlock that enables that button,
 * marks it and saves the progress. Otherwise it just selects the newest level's button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class LevelScore : MonoBehaviour
{

    private List<Vector2> CollectedAreaScore = new List<Vector2>();

    [Header("Buttons")]
    public List<Button> LevelButtons;
    public Color TextColorActive;
    public Color TextColorPassive;

    [Header("Counters")]
    public List<Text> AreaPointCounter;

    [Header("Sprites")]
    public Sprite Star_0;
    public Sprite Star_1;
    public Sprite Star_2;
    public Sprite Star_3;

    [Header("Level Catalogus")]
    public int levelUnlocked; // 0 niveau-
    public int newLevelUnlocked; // 0 niveau-
    public LevelData_Catalogus leveldata_cat;

    private int areaUnlocked;
    private string savePath;
    private List<LevelData> levelDataList;
    private int counter;


    void Awake()
    {
        LoadLatestLevels();

        // GetLevelDataList
        levelDataList = leveldata_cat.GetLevelDataList();
    }

    public void LoadLatestLevels()
    {
        // Load Progress
        levelUnlocked = SaveLoad.LoadUnlockedLevels();
        newLevelUnlocked = SaveLoad.LoadNewUnlockedLevels();
    }

    private void Start()
    {
        SetButtonData();
        SetbuttonUnlocks();
    } // Start()

    /// <summary>
    /// Zet LevelButtons op juiste index-nr.
    /// </summary>
    ///
    void SetButtonData()
    {
        // Button i gets level i, so LevelButtons needs at least as many entries as the catalog has
        // levels.
        int buttonIndex = 0;
        for (int i = 0; i < levelDataList.Count; i++)
        {
            LevelButtons[buttonIndex].GetComponent<LevelButton>().SetLevelData(levelDataList[i], i);
            buttonIndex++;
        }
    }

    /// <summary>
    /// A button is enabled only when the catalog has a level at its index, that level is not
    /// disabled, and its index is at most levelUnlocked or all levels are unlocked. Every other
    /// case falls through to the locked state. With levelUnlocked 2, buttons 0 to 2 are enabled.
    /// </summary>
    public void SetbuttonUnlocks()
    {
        for (int i = 0; i < LevelButtons.Count; i++)
        {
            if (levelDataList.Count > i)
            {
                if (!levelDataList[i].IsDisabled)
                {
                    if (i <= levelUnlocked || PersistantData.AllLevelUnlocked)
                    {
                        LevelButtons[i].interactable = true;
                        LevelButtons[i].GetComponentInChildren<TextMeshProUGUI>().color = TextColorActive;
                        continue;
                    }
                }
            }

            LevelButtons[i].interactable = false;
            LevelButtons[i].GetComponentInChildren<TextMeshProUGUI>().color = TextColorPassive;
        }
    }

    /// <summary>
    /// Updates the LevelmapButton unlocks and selects the active level.
    /// </summary>
    public void ShowLevelButtons()
    {
        counter = 0;
        StartCoroutine("EnableLevelButtons");
    }

    /// <summary>
    /// Has no wait, so both calls run inside the StartCoroutine call itself.
    /// </summary>
    IEnumerator EnableLevelButtons()
    {
        SetbuttonUnlocks();
        SetActiveLevel();
        yield break;
    }

    public void PlaceLevelMarker(GameObject _marker)
    {
        _marker.GetComponent<LevelButton>().StarImage.gameObject.SetActive(true);
    }


    public void SetActiveLevel()
    {
        if (levelUnlocked < newLevelUnlocked)
        {
            Invoke("UnlockNewLevel", .5f);
        }
        else
        {
            LevelButtons[newLevelUnlocked].Select();
        }
    }

    public void SetActiveLevel(int nr)
    {
            LevelButtons[nr].Select();
    }


    public void HideLevelButtons()
    {
        for (int i = 0; i < LevelButtons.Count; i++)
        {
            // A zero-duration fade makes the buttons invisible at once.
            LevelButtons[i].GetComponent<Image>().DOFade(0, 0);
            LevelButtons[i].GetComponentInChildren<TextMeshProUGUI>().DOFade(0, 0);
            LevelButtons[i].GetComponent<LevelButton>().StarImage.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Unlock new Locked level + unlock button
    /// </summary>

    public void UnlockNewLevel()
    {
        // Progress is saved for any index inside the level list, even a disabled level, whose
        // button stays locked.
        if (levelDataList.Count > newLevelUnlocked)
        {
            if (!levelDataList[newLevelUnlocked].IsDisabled)
            {
                LevelButtons[newLevelUnlocked].interactable = true;
                LevelButtons[newLevelUnlocked].GetComponentInChildren<TextMeshProUGUI>().color = TextColorActive;
                PlaceLevelMarker(LevelButtons[newLevelUnlocked].gameObject);
                SetActiveLevel(newLevelUnlocked);
            }
            SaveLoad.SaveLevelProgress(newLevelUnlocked);
        }
    }

    public bool HaveNewUnlockedLevel()
    {
        // Reloads the save first so the comparison uses current values.
        LoadLatestLevels();

        if ((levelUnlocked < newLevelUnlocked) && leveldata_cat.HaveNextLevel(levelUnlocked))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Values 1 to 3 map to the matching sprites; any other value, including 0 or anything above 3,
    /// gives Star_0.
    /// </summary>
    public Sprite GetLevelSprite(int _level)
    {
        if (_level == 1)
        {
            return Star_1;
        }
        else if (_level == 2)
        {
            return Star_2;
        }
        else if (_level == 3)
        {
            return Star_3;
        }

        return Star_0;
    }


}
