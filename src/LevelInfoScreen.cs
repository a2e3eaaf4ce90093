/*
 * Shows one level's info page, with its number, best time and three colored robot heads that each
 * have a countdown. The page opens either from the level map or after a level is finished.
 * OpenLevelInfo_FromMap takes the level from the catalogue and the save file.
 * OpenLevelInfo_FromEndLevel first stores the run's result and unlocks levels, then takes the
 * level from the GameManager. Both paths end in LoadLevelInfo, which fills the text, sets the
 * paging buttons and starts the UpdateTime coroutine; that coroutine ticks each second until a
 * navigation method stops it by name. lmc, set through SetLMC, must be set before the end-of-level
 * path, the Next check or map and home navigation runs.
 */
using DG.Tweening;
using SA.Common.Pattern;
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class LevelInfoScreen : MonoBehaviour {


    [Header("Level Information")]
    public TMPro.TextMeshProUGUI Level_Nr;
    public TMPro.TextMeshProUGUI Level_Time;

    [Header("Level Images")]
    public Image Image_Purple;
    public Image Image_Yellow;
    public Image Image_Blue;
    public Sprite Image_Empty;

    [Header("Level Heads")]
    // Yellow Button
    public Button YellowButton;
    public SkeletonGraphic YellowHead;
    public Image Yellow_NotUnlockedGraphic;
    public TMPro.TextMeshProUGUI YellowCountdownText;
    /// <summary>
    /// Seconds left on the yellow countdown. LoadHeadsTimeLeft resets it to 0 and UpdateTime
    /// refreshes it on every tick while the countdown runs.
    /// </summary>
    float yellowTimeLeft;

    // Blue Button
    public Button BlueButton;
    public SkeletonGraphic BlueHead;
    public Image Blue_NotUnlockedGraphic;
    public TMPro.TextMeshProUGUI BlueCountdownText;
    float blueTimeLeft;

    // Purple Button
    public Button PurpleButton;
    public SkeletonGraphic PurpleHead;
    public Image Purple_NotUnlockedGraphic;
    public TMPro.TextMeshProUGUI PurpleCountdownText;
    float purpleTimeLeft;

    [Header("Level Buttons")]
    public Button NextButton;
    public Button PreviousPageButton;
    public Button NextPageButton;
    public Button MapButton;
    public Button AgainButton;
    public Button PlayButton;
    public Button LeaderBoardButton;

    // Level Data
    LevelData active_LevelData;
    /// <summary>
    /// Save record of the shown level. Its Level field drives the header, the time and the paging
    /// checks, while active_LevelData.Level drives paging, the head tags and the leaderboard title.
    /// </summary>
    LevelData_Save active_LevelDataSave;
    int LevelToShow;

    /// <summary>
    /// Set true by SaveLevelData when the finished run sets the first time or beats the stored one.
    /// </summary>
    bool HasNewTimeScore;
    bool OpenendFromMap;

    GameManager gm;
    public LevelData_Catalogus levelCat;
    LevelMapController lmc;

    /// <summary>
    /// Text shown on a head whose reset time has passed, including one that was never saved and so
    /// stays at DateTime.MinValue.
    /// </summary>
    public string NeedsHelp = "Need Help!";

    // Use this for initialization
    void Awake() {
        // Cached here; OpenLevelInfo_FromEndLevel fetches it again in case it was still null when
        // this ran.
        gm = GameManager.gameManager;
    }



    public void SetLMC( LevelMapController _lmc ) {
        lmc = _lmc;
    }

    public void OpenLevelInfo_FromMap( int _level ) {
        OpenendFromMap = true;
        active_LevelData = levelCat.GetLevelData(_level);
        active_LevelDataSave = SaveLoad.LoadLevelData(0, _level);
        // In map mode the retry button reads Play and the page arrow replaces Next. LoadLevelInfo
        // may hide the arrow again when there is no reachable next level.
        AgainButton.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = "Play";
        NextButton.gameObject.SetActive(false);
        NextPageButton.gameObject.SetActive(true);

        // A disabled level cannot be played; paging on to an enabled one makes Play work again.
        if(active_LevelData.IsDisabled) {
            PlayButton.interactable = false;
        }
        else {
            PlayButton.interactable = true;
        }

        LoadLevelInfo();
    }

    public void OpenLevelInfo_FromEndLevel() {
        if(!gm) {
            gm = GameManager.gameManager;
        }

        OpenendFromMap = false;
        // Save data
        SaveLevelData();
        // Unlock new levels
        lmc.levelScore.LoadLatestLevels();
        
        // The result of the unlock, newLevelUnlocked, is what LoadLevelInfo compares against when
        // deciding whether Next is usable.
        lmc.levelScore.UnlockNewLevel();
        AgainButton.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = "Again";
        NextButton.gameObject.SetActive(true);
        NextPageButton.gameObject.SetActive(false);
        // Unlike the map path, the level comes from the GameManager's active data rather than from
        // the catalogue and the save file.
        active_LevelData = gm.activeLevelData;
        active_LevelDataSave = gm.activeLevelDataSave;

        LoadLevelInfo();
    }

    void LoadLevelInfo() {
        LoadLevelDetails();
        LoadHeadsTimeLeft();

        // && binds tighter than ||, so the Level > 0 test only guards the unlock check. Next is
        // disabled when no later level exists, or when the next index is above newLevelUnlocked.
        // Example: Level 2 with newLevelUnlocked 2 gives 2 < 3, so Next is off. Level 0 only needs
        // a next level to exist.
        if (!levelCat.HaveNextLevel(active_LevelDataSave.Level) || active_LevelDataSave.Level > 0 && lmc.levelScore.newLevelUnlocked < (active_LevelDataSave.Level + 1)) {
            NextButton.interactable = false;
            NextPageButton.gameObject.SetActive(false);
        }
        else {
            NextPageButton.gameObject.SetActive(true);
        }
        // Hides the previous-page arrow on the first level, index 0.
        if (active_LevelDataSave.Level - 1 < 0) {
            PreviousPageButton.gameObject.SetActive(false);
        }
        else {
            PreviousPageButton.gameObject.SetActive(true);
        }

        LoadGraphics();
    }

    /// <summary>
    /// Builds one ES2 tag per head from the level number and resets all three reset times to
    /// DateTime.MinValue and all time-left values to 0. Each saved timestamp then becomes a reset
    /// time 3, 6 or 9 hours later, for yellow, blue and purple in that order. Example: a yellow
    /// timestamp of 10:00 gives a reset at 13:00. A missing tag leaves MinValue, which UpdateTime
    /// shows as NeedsHelp.
    /// </summary>
    void LoadHeadsTimeLeft() {
        // Info path strings
        string pathYellow = SaveLoad.GetPath() + "?tag=RobotHead_" + active_LevelData.Level.ToString() + "_Yellow";
        string pathBlue = SaveLoad.GetPath() + "?tag=RobotHead_" + active_LevelData.Level.ToString() + "_Blue";
        string pathPurple = SaveLoad.GetPath() + "?tag=RobotHead_" + active_LevelData.Level.ToString() + "_Purple";
        // Reset min
        yellowResetTime = DateTime.MinValue;
        blueResetTime = DateTime.MinValue;
        purpleResetTime = DateTime.MinValue;
        yellowTimeLeft = 0;
        blueTimeLeft = 0;
        purpleTimeLeft = 0;

        // Yellow
        if (ES2.Exists(pathYellow)) {


            yellowResetTime = ES2.Load<DateTime>(pathYellow);
            yellowResetTime = yellowResetTime.AddHours(3);

        }
        // Blue
        if (ES2.Exists(pathBlue)) {


            blueResetTime = ES2.Load<DateTime>(pathBlue);
            blueResetTime = blueResetTime.AddHours(6);

        }
        // Purple
        if (ES2.Exists(pathPurple)) {


            purpleResetTime = ES2.Load<DateTime>(pathPurple);
            purpleResetTime = purpleResetTime.AddHours(9);
            
        }

        // Started by string name, which is what lets the navigation methods end it with
        // StopCoroutine("UpdateTime").
        StartCoroutine("UpdateTime");

    }

    /// <summary>
    /// Moments at which each head's countdown reaches zero. They are written by LoadHeadsTimeLeft
    /// and read on every tick of UpdateTime.
    /// </summary>
    DateTime yellowResetTime;
    DateTime blueResetTime;
    DateTime purpleResetTime;

    /// <summary>
    /// Once a second it subtracts DateTime.Now from each head's reset time. A negative span shows
    /// NeedsHelp and the NoUnlock animation. Otherwise it shows the span as hours, minutes and
    /// seconds and plays the looping Talk animation. A skeleton is only reinitialized when its
    /// startingAnimation differs, so it is not restarted on every tick.
    /// </summary>
    IEnumerator UpdateTime() {
        while (true) {

            // YELLOW
            TimeSpan displayTime = yellowResetTime.Subtract(DateTime.Now);
            if (displayTime.TotalSeconds < 0) {
                YellowCountdownText.text = NeedsHelp;
                // Update animation if not active
                if (YellowHead.startingAnimation != "NoUnlock") {
                    YellowHead.startingAnimation = "NoUnlock";
                    // Initialize(true) rebuilds the skeleton so the new startingAnimation takes
                    // effect.
                    YellowHead.Initialize(true);
                }

            }
            else {
                yellowTimeLeft = Mathf.Abs((float)displayTime.TotalSeconds);

                // Uses the TimeSpan components, so a span of 1 h 5 min 9 s shows as 01h 05m 09s.
                string timeStr = string.Format("{0:D2}h {1:D2}m {2:D2}s", displayTime.Hours, displayTime.Minutes, displayTime.Seconds);
                YellowCountdownText.text = timeStr;
                // Set animation if not active
                if (YellowHead.startingAnimation != "Talk") {
                    YellowHead.startingAnimation = "Talk";
                    YellowHead.startingLoop = true;
                    YellowHead.Initialize(true);
                }
            }
            // BLUE
            displayTime = blueResetTime.Subtract(DateTime.Now);
            if (displayTime.TotalSeconds < 0) {
                BlueCountdownText.text = NeedsHelp;
                // Update animation if not active
                if (BlueHead.startingAnimation != "NoUnlock") {
                    BlueHead.startingAnimation = "NoUnlock";
                    BlueHead.Initialize(true);
                }

            }
            else {
                blueTimeLeft = (float)displayTime.TotalSeconds;

                string timeStr = string.Format("{0:D2}h {1:D2}m {2:D2}s", displayTime.Hours, displayTime.Minutes, displayTime.Seconds);
                BlueCountdownText.text = timeStr;
                if (BlueHead.startingAnimation != "Talk") {
                    BlueHead.startingAnimation = "Talk";
                    BlueHead.startingLoop = true;
                    BlueHead.Initialize(true);
                }
            }
            // PURPLE
            displayTime = purpleResetTime.Subtract(DateTime.Now);
            if (displayTime.TotalSeconds < 0) {
                PurpleCountdownText.text = NeedsHelp;
                // Update animation if not active
                if (PurpleHead.startingAnimation != "NoUnlock") {
                    PurpleHead.startingAnimation = "NoUnlock";
                    PurpleHead.Initialize(true);
                }

            }
            else {
                purpleTimeLeft = (float)displayTime.TotalSeconds;

                string timeStr = string.Format("{0:D2}h {1:D2}m {2:D2}s", displayTime.Hours, displayTime.Minutes, displayTime.Seconds);
                PurpleCountdownText.text = timeStr;
                if (PurpleHead.startingAnimation != "Talk") {
                    PurpleHead.startingAnimation = "Talk";
                    PurpleHead.startingLoop = true;
                    PurpleHead.Initialize(true);
                }
            }

            yield return wait1Sec;
        }
    }

    /// <summary>
    /// One WaitForSeconds instance shared by every tick instead of a new one each loop.
    /// </summary>
    WaitForSeconds wait1Sec = new WaitForSeconds(1.0f);

    /// <summary>
    /// Shows all three heads and hides every not-unlocked overlay, whatever the level's state.
    /// </summary>
    void LoadGraphics() {
        PurpleHead.gameObject.SetActive(true);
        YellowHead.gameObject.SetActive(true);
        BlueHead.gameObject.SetActive(true);
        Yellow_NotUnlockedGraphic.gameObject.SetActive(false);
        Blue_NotUnlockedGraphic.gameObject.SetActive(false);
        Purple_NotUnlockedGraphic.gameObject.SetActive(false);
    }

    void LoadLevelDetails() {
        // Adds 1 because levels are indexed from 0, so index 0 reads as Level 1.
        Level_Nr.text = "Level " + (active_LevelDataSave.Level + 1);

        // Formats LevelTime in seconds as minutes:seconds.milliseconds. Example: 75.25 gives
        // 01:15.250 (75.25/60 floors to 1, 75 % 60 is 15, and 75250 % 1000 is 250).
        string timeStr = string.Format("{0:#00}:{1:00}.{2:000}", Mathf.Floor(active_LevelDataSave.LevelTime / 60), Mathf.Floor(active_LevelDataSave.LevelTime) % 60, Mathf.Floor(active_LevelDataSave.LevelTime * 1000 % 1000));
        Level_Time.text = timeStr;
    }

    /// <summary>
    /// Stops the running countdown first, because reopening the page starts a new UpdateTime
    /// coroutine.
    /// </summary>
    public void LoadNextPage() {
        StopCoroutine("UpdateTime");
        OpenLevelInfo_FromMap(active_LevelData.Level + 1);
    }

    public void LoadPreviousPage() {
        StopCoroutine("UpdateTime");
        OpenLevelInfo_FromMap(active_LevelData.Level - 1);
    }

    public void LoadAgain() {
        StopCoroutine("UpdateTime");
        StartLevel();
    }

    public void LoadMap() {
        StopCoroutine("UpdateTime");
        lmc.DisablePregameScreen();
        lmc.OpenLevelMap(true);
    }

    public void LoadHome() {
        StopCoroutine("UpdateTime");
        lmc.DisableAllPanels();
        SceneLoader.Instance.Load_NewScene("CharacterSelect");
    }

    /// <summary>
    /// Stores the level index in PersistantData for the next scene, saves, closes the panels and
    /// loads Runner_levels through SceneLoader.
    /// </summary>
    public void StartLevel() {
        StopCoroutine("UpdateTime");
        lmc.DisablePregameScreen();
        // Set PersistDataLevelData
        PersistantData.LevelToPlay = active_LevelData.Level;

        SaveLoad.Save();
        lmc.DisableAllPanels();
        SceneLoader.Instance.Load_NewScene("Runner_levels");

    }

    public void ShowLeaderboard() {
        // The leaderboard title uses the 1-based level number, matching the Level_Nr text.
        string board_title = "Time: Level " + (active_LevelData.Level + 1);
        UM_GameServiceManager.Instance.ShowLeaderBoardUI(board_title);
    }

    /// <summary>
    /// Does nothing when the GameManager has no active save record. Otherwise it counts one more
    /// finish and replaces LevelTime when none is stored (zero or less) or the flight was shorter.
    /// Example: a best of 40.0 and a run of 38.5 stores 38.5. The record is written back either
    /// way.
    /// </summary>
    void SaveLevelData() {
        if (gm.activeLevelDataSave == null) {
            return;
        }
        gm.activeLevelDataSave.LevelFinished++;
        // Add new level time
        if (gm.activeLevelDataSave.LevelTime <= 0 || gm.activeFlightData.Duration < gm.activeLevelDataSave.LevelTime) {
            gm.activeLevelDataSave.LevelTime = gm.activeFlightData.Duration;
            HasNewTimeScore = true;
        }
        // Save data
        SaveLoad.SaveLevelData(gm.activeLevelDataSave);
    }

    // ANIMATION HEADS

    public void EnableHead( int _id ) {
        print("Head " + _id);
        if (_id == 0) {
        }
        else if (_id == 1) {
        }
        else if (_id == 2) {
        }
    }



}
