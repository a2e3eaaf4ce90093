/*
 * Drives the level map end to end. Each test writes a save through SaveLoad or ES2 while a first
 * GameRun is live, then restarts it as a returning player so the second boot loads that save. The
 * test then clicks through the menu or the runner map by object name and checks the text that Show
 * prints, the statics in PersistantData and SaveLoad, and component fields found in the scene.
 * ToMap reaches the menu's map through two presses of ui_Play, while ToRunnerMap starts a runner
 * level and opens its map directly. Most saves are written before the restart so the second boot
 * starts on them, and the using on the first run removes the shared save folder.
 */
using System;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

/// <summary>
/// The level map: the menu's map (UI_LevelSelectManager with its areas, stage quests and stage
/// info; UI_LevelSelect with its quest overview) and the runner version's map in "Runner_levels"
/// (LevelMapController with LevelInfoScreen and LevelScore). Each test writes the save a player
/// would have, then starts the game again on it.
/// </summary>
public class LevelMapTests
{
    /// <summary>A new player's run that leaves a save for the returning player to start on.</summary>
    internal static GameRun NewSave()
    {
        // A first boot on a fresh temporary folder; its 60 frames let the start settle, and the
        // caller writes its save while this run is live, before restarting on it.
        GameRun first = new GameRun();
        first.Do("frames 60");
        return first;
    }

    /// <summary>Starts again on the save and goes from the menu's play button to the level map.</summary>
    static GameRun ToMap(GameRun first)
    {
        // RestartReturning marks the first level as flown, so this start meets a returning
        // player's menu; the restart resets the game's statics, but the files in the save folder
        // stay.
        GameRun run = first.RestartReturning();
        run.Do("frames 60");
        // The character that character select hands on.
        PersistantData.selectedPipID = 0;
        // The first ui_Play leaves the main menu for character select and the second goes on to
        // the level map; the 200 frames give the map time to open and pay out any last run.
        run.Do("click ui_Play", "frames 60", "click ui_Play", "frames 200");
        return run;
    }

    /// <summary>
    /// Writes the last-run record that the map reads when it opens: the stars reached, the stars
    /// that quest had before, and whether its reward was already claimed.
    /// </summary>
    static void LastPlayed(string scene, QuestType type, int stars, int oldStars, bool claimed = false)
    {
        SaveLoad.SaveLastPlayedData(new LastPlayedLevel { SceneName = scene, QType = type, StarsReached = stars, OldStars = oldStars, Claimed = claimed });
    }

    static void Finished(int level, float time = 0f, int pickupStars = -1)
    {
        // Area is level / 2, so levels 0 and 1 fall in area 0 and level 3 in area 1; pickupStars
        // is stored as given in Q_Pickup_Score, with -1 by default.
        SaveLoad.SaveLevelData(new LevelData_Save { Area = level / 2, Level = level, LevelFinished = 1, LevelTime = time, Q_Pickup_Score = pickupStars });
    }

    static UI_ManagerMenu Menu { get { return Globals.GameGlobals.ui_managerMenu; } }

    /// <summary>
    /// The Introduction replayed from the map is a five-star run: back on the map its stars are
    /// paid and open the areas they reach. A puzzle flown next starts from no score and pays as
    /// after a fresh start.
    /// </summary>
    [Fact]
    public void PlayButtonOpensTheMapWhereAPlayedRunsStarsOpenTheAreasTheyReach()
    {
        using GameRun first = NewSave();
        GameRun run = ToMap(first);
        Assert.Equal(UI_MenuStates.LevelSelect, Menu.state);
        // Before any run the new save holds no hard currency and the forest's pickup quest is not
        // on the map.
        Assert.Contains("HardCurrency \"0\"", run.Show());
        Assert.DoesNotContain("LVL_Forest_Pickup", run.Show());

        run.Do("click LVL_Introduction_Tutorial", "frames 60");
        Assert.Contains("StageName \"Introduction\"", run.Show());
        run.Do("click StagePlay", "frames 290");
        Assert.Equal(UI_MenuStates.Play, Menu.state);
        Assert.Contains("scene LVL_Introduction", run.Show());
        // A four-frame tap on the right arrow comes before the three pickups are collected in
        // order.
        run.Do("key RightArrow down", "frames 4", "key RightArrow up");
        for (int i = 0; i < 3; i++) QuestTests.Collect(run, "Pickup" + (i + 1));
        // Flies to the level scene's quest giver until the game state becomes GameEnd; the
        // last-run record then holds all five stars.
        QuestTests.FlyTo(run, Player.Scenes.LevelScene.QuestGiverPosition, () => GameManager.gameManager.getGameState == GameManager.GameStates.GameEnd);
        run.Do("frames 150");
        Assert.Contains("Header \"Stage Clear\"", run.Show());
        Assert.Equal(5, SaveLoad.LoadLastPlayedData().StarsReached);

        // Home and two presses of ui_Play return to the map, which pays the five stars: currency
        // goes from 0 to 5, the forest and caves pickups open, and the Introduction shows five lit
        // stars.
        run.Do("click Home", "frames 30", "click ui_Play", "frames 60", "click ui_Play", "frames 200");
        string map = run.Show();
        Assert.Contains("HardCurrency \"5\"", map);
        Assert.Contains("LVL_Forest_Pickup [button]", map);
        Assert.Contains("LVL_Caves_Pickup [button]", map);
        Assert.Contains("Cost \"6\"", map);
        Assert.Equal(5, LitStars("LVL_Introduction_Tutorial"));
        // The message lists any errors the player loop logged, so a failure shows them.
        Assert.True(PlayerLoop.Errors.Count == 0, string.Join("\n", PlayerLoop.Errors));

        // The puzzle of level 1 is started from the map; collecting its three points ends the run,
        // and StarsReached of 0 shows the Introduction's five stars did not carry over.
        QuestTests.Play(run, 1, QuestType.Puzzle);
        run.Do("key RightArrow down", "frames 4", "key RightArrow up");
        for (int i = 0; i < 3; i++) QuestTests.Collect(run, "PuzzlePoint" + (i + 1));
        Assert.Equal(GameManager.GameStates.GameEnd, GameManager.gameManager.getGameState);
        Assert.Equal(0, SaveLoad.LoadLastPlayedData().StarsReached);

        // The claimed reward and the unlocks are saved: the next start neither locks nor pays again.
        run = ToMap(run);
        // A restart pays nothing again: currency stays at 5 and the caves stay open.
        Assert.Contains("HardCurrency \"5\"", run.Show());
        Assert.Contains("LVL_Caves_Pickup [button]", run.Show());
    }

    /// <summary>
    /// Each row is stars, oldStars, claimed, then the currency paid and whether the forest opens: 2
    /// over -1 pays 2 and opens it, 1 over 0 pays 1, 2 over 2 pays nothing, and a claimed run of 3
    /// pays nothing.
    /// </summary>
    [Theory]
    [InlineData(2, -1, false, 2, true)]
    [InlineData(1, 0, false, 1, false)]
    [InlineData(2, 2, false, 0, false)]
    [InlineData(3, 0, true, 0, false)]
    public void TheLastRunPaysItsNewStarsOnceAndAreasOpenAtTheirCost(int stars, int oldStars, bool claimed, int paid, bool forestOpen)
    {
        using GameRun first = NewSave();
        LastPlayed("LVL_Introduction", QuestType.Tutorial, stars, oldStars, claimed);
        GameRun run = ToMap(first);
        Assert.Equal(paid, SaveLoad.HardCurrency);
        Assert.Equal(forestOpen, SaveLoad.LoadLevelData(0, 1).IsUnlocked);
        Assert.Equal(forestOpen, run.Show().Contains("LVL_Forest_Pickup [button]"));

        // Back to the characters and onto the map again pays nothing more.
        run.Do("click ui_Back", "frames 60", "click ui_Play", "frames 200");
        Assert.Equal(paid, SaveLoad.HardCurrency);
    }

    [Fact]
    public void AnOpenAreaShowsItsQuestsWithTheirRatings()
    {
        using GameRun first = NewSave();
        // Area 0's level 1 is open with a pickup rating of 2 and a time rating of 1; area 1's
        // level 2 is open with no ratings; the last run gave the Introduction 2 stars over 0.
        SaveLoad.SaveLevelData(new LevelData_Save { Area = 0, Level = 1, IsUnlocked = true, Q_Pickup_Score = 2, Q_Time_Score = 1 });
        SaveLoad.SaveLevelData(new LevelData_Save { Area = 1, Level = 2, IsUnlocked = true });
        LastPlayed("LVL_Introduction", QuestType.Tutorial, 2, 0);
        GameRun run = ToMap(first);
        string map = run.Show();
        Assert.Contains("LVL_Forest_TimeTrial [button]", map);
        Assert.Contains("LVL_Forest_Puzzle [button]", map);
        Assert.Contains("LVL_Caves_Pickup [button]", map);
        // Area 1 shows its pickup quest but not its time trial.
        Assert.DoesNotContain("LVL_Caves_TimeTrial", map);
        // The forest's ratings come from the saved scores: pickup 2, time trial 1, and the puzzle,
        // which has no score saved, 0.
        Assert.Equal(new[] { 2, 1, 0 }, new[] { "Pickup", "TimeTrial", "Puzzle" }.Select(q => LitStars("LVL_Forest_" + q)));
        Assert.Equal(2, LitStars("LVL_Introduction_Tutorial"));
    }

    static int LitStars(string quest)
    {
        // Finds the quest button by its object name and counts its star images whose color equals
        // the quest's lit star color.
        UI_StageQuest stage = Array.Find(UnityEngine.Object.FindObjectsOfType<UI_StageQuest>(), q => q.name == quest);
        return Array.FindAll(stage._stars, s => s.color == stage._starColor).Length;
    }

    /// <summary>
    /// Each row is the quest button, the quest type the click selects, and the text the stage info
    /// shows for it.
    /// </summary>
    [Theory]
    [InlineData("LVL_Forest_TimeTrial", QuestType.TimeTrial, "Pop the balloons in time")]
    [InlineData("LVL_Forest_Puzzle", QuestType.Puzzle, "Tape the points together")]
    [InlineData("LVL_Introduction_Tutorial", QuestType.Tutorial, "Learn to fly")]
    public void EachQuestTypeOpensTheStageInfoWithItsText(string button, QuestType type, string text)
    {
        using GameRun first = NewSave();
        // A LevelTime of 12.5 is the best time, which a time trial shows as 12s:500.
        SaveLoad.SaveLevelData(new LevelData_Save { Area = 0, Level = 1, IsUnlocked = true, Q_Pickup_Score = 1, Q_Time_Score = 1, LevelTime = 12.5f });
        GameRun run = ToMap(first);
        run.Do("click " + button, "frames 90");
        Assert.Contains("StageQuest \"" + text + "\"", run.Show());
        Assert.Equal(type, PersistantData.QuestTypeToPlay);
        UI_StageQuest chosen = Array.Find(UnityEngine.Object.FindObjectsOfType<UI_StageQuest>(), q => q.name == button);
        // The clicked quest's border is shown to mark it as the chosen one.
        Assert.True(chosen._border.gameObject.activeSelf);
        // A time trial shows the level's best time beside the info.
        Assert.Equal(type == QuestType.TimeTrial, run.Show().Contains("CurrentTime \"12s:500\""));
    }

    /// <summary>
    /// The level list opens the levels up to the last finished; a level shows its robots' quests,
    /// and a quest shown on its own follows the quest.
    /// </summary>
    [Fact]
    public void TheLevelListOpensLevelsUpToTheLastFinishedWithTheirRobotsQuests()
    {
        using GameRun first = NewSave();
        // Finishing level 0 enables the second button of the list; the third stays disabled.
        Finished(0);
        GameRun run = ToMap(first);
        string map = run.Show();
        Assert.Contains("LevelSelect_2 [button]", map);
        Assert.Contains("LevelSelect_3 [button, disabled]", map);

        run.Do("click LevelSelect_2", "frames 30");
        // Buttons count from 1 and LevelToPlay from 0, so LevelSelect_2 selects level 1.
        Assert.Equal(1, PersistantData.LevelToPlay);
        map = run.Show();
        Assert.Contains("LevelHeader \"2. The Forest\"", map);
        Assert.Contains("QuestText1 \"Wake Ben up\"", map);
        Assert.Contains("QuestText3 \"Wake Narcis up\"", map);

        // A robot's quest shown on its own row follows the quest's changes.
        UI_QuestOverview overview = GameRun.Find<UI_QuestOverview>();
        // The quest bar tracks the quest object passed to ShowNewQuest: a new quest shows
        // NewQuest, and StartQuest on the same object moves the bar to Activation without another
        // call to the overview.
        PipQuest wake = GameData.QuestCatalogs[0].GetNewPipQuest();
        overview.ShowNewQuest(wake, GameData.QuestCatalogs[0]);
        Assert.Equal(QuestBarState.NewQuest, overview.ui_questbar1.state);
        wake.StartQuest();
        Assert.Equal(QuestBarState.Activation, overview.ui_questbar1.state);

        // The introduction has no quests to show.
        run.Do("click LevelSelect_1", "frames 30");
        Assert.Equal(0, PersistantData.LevelToPlay);
        Assert.DoesNotContain("QuestBar1", run.Show());
    }

    [Fact]
    public void ALevelButtonThatWasLockedGetsItsCircleBackOnceTheLevelBeforeIsFinished()
    {
        using GameRun first = NewSave();
        GameRun run = ToMap(first);
        // ui_levelButtons[2] is the third level's button; with no level finished it loads as
        // Locked_Unavailable with its circle hidden.
        UI_LevelButton button = GameRun.Find<UI_LevelSelect>().ui_levelButtons[2];
        button.LoadLevelButton(null);
        Assert.Equal(UI_LevelButton.LevelButtonState.Locked_Unavailable, button._state);
        Assert.False(button._circle.gameObject.activeSelf);

        // Once level 1, the level before it, is finished, loading the same button again makes it
        // Unlocked and shows its circle.
        Finished(1);
        button.LoadLevelButton(null);
        Assert.Equal(UI_LevelButton.LevelButtonState.Unlocked, button._state);
        Assert.True(button._circle.gameObject.activeSelf);
    }

    /// <summary>
    /// Each row is the stars saved as currency and whether the quest's unlock button is enabled.
    /// </summary>
    [Theory]
    [InlineData(1, true)]
    [InlineData(0, false)]
    public void AWaitingQuestCountsDownAndAStarUnlocksIt(int stars, bool canUnlock)
    {
        using GameRun first = NewSave();
        Finished(0);
        SaveLoad.SaveCurrency(0, stars);
        // Ben's catalog records quest 0 as finished ten minutes ago; the map then counts down 49
        // minutes, and the regex allows a seconds value from 50 to 59 because the test's own
        // frames pass.
        ES2.Save(new QuestCatalogSave { LastFinishedQuest = 0, TimeFinished = DateTime.Now.AddMinutes(-10) }, SaveLoad.GetPath() + "?tag=QuestCatalog_Ben");
        GameRun run = ToMap(first);
        run.Do("click LevelSelect_2", "frames 30");
        string map = run.Show();
        Assert.Matches("QuestCountdown1 \"49m:5\\d\"", map);
        Assert.Contains("QuestUnlock1 [button" + (canUnlock ? "]" : ", disabled]"), map);
        // With no star the unlock button stays disabled, and the test ends there.
        if (!canUnlock) return;

        run.Do("click QuestUnlock1", "frames 40");
        // The confirm dialog names the one-star price; confirming shows Ben's next quest, removes
        // the countdown and lets the catalog hand out a quest.
        Assert.Equal("Unlock level now for 1?", Globals.GameGlobals.ui_perm.ui_confirm.MessageText.text);
        run.Do("click ConfirmBtn", "frames 40");
        Assert.Contains("QuestText1 \"Bring Ben three parts\"", run.Show());
        Assert.DoesNotContain("QuestCountdown1", run.Show());
        Assert.True(GameData.QuestCatalogs[0].CanGetQuest());
    }

    [Fact]
    public void AnActiveQuestCanBeAborted()
    {
        using GameRun first = NewSave();
        Finished(0);
        // A TimeFinished of DateTime.MinValue puts the last finish far in the past, so no
        // countdown stands before Ben's next quest.
        ES2.Save(new QuestCatalogSave { LastFinishedQuest = 0, TimeFinished = DateTime.MinValue }, SaveLoad.GetPath() + "?tag=QuestCatalog_Ben");
        GameRun run = ToMap(first);
        // A level was played, and the robot's quest taken there is still going.
        Globals.GameGlobals._LevelsObject.SetActive(true);
        Globals.GameGlobals._LevelsObject.SetActive(false);
        // A progress of 1 is what the level list shows as 1/3; aborting resets this same quest
        // object to NotActive with nothing delivered.
        PipQuest quest = GameData.QuestCatalogs[0].GetNewPipQuest();
        quest.StartQuest();
        quest.AddProgress(1);

        run.Do("click LevelSelect_2", "frames 30");
        Assert.Contains("QuestProgress1 \"1/3\"", run.Show());
        run.Do("click QuestAbort1", "frames 10");
        Assert.Equal(QuestProgress.NotActive, quest.progress);
        Assert.Equal(0, quest.Delivered);
    }

    /// <summary>The runner version's map in "Runner_levels", opened as the level there opens it.</summary>
    internal static GameRun ToRunnerMap(GameRun first, int level)
    {
        // Unlike ToMap, this skips the menu: StartRunner loads the runner level of the given
        // index, and the map is opened only after the scene is confirmed as Runner_levels.
        GameRun run = first.RestartReturning();
        run.Do("frames 60");
        Globals.GameGlobals.StartRunner(0, level);
        run.Do("frames 200");
        Assert.Equal("Runner_levels", run.Scene);
        GameRun.Find<LevelMapController>().OpenLevelMap(false);
        run.Do("frames 40");
        return run;
    }

    [Fact]
    public void TheRunnerMapPagesThroughLevelsWithBestTimesAndHeadsAndStartsTheChosenOne()
    {
        using GameRun first = NewSave();
        // Level 0 was finished in 75.25 seconds, shown as 01:15.250; progress 1 enables MapLevel_2
        // but not MapLevel_3; level index 1's yellow robot head was saved an hour ago.
        Finished(0, 75.25f);
        SaveLoad.SaveLevelProgress(1);
        ES2.Save(DateTime.Now.AddHours(-1), SaveLoad.GetPath() + "?tag=RobotHead_1_Yellow");
        GameRun run = ToRunnerMap(first, 0);
        Assert.Contains("MapLevel_2 [button]", run.Show());
        Assert.Contains("MapLevel_3 [button, disabled]", run.Show());

        run.Do("click MapLevel_1", "frames 10");
        string info = run.Show();
        Assert.Contains("LevelNr \"Level 1\"", info);
        Assert.Contains("BestTime \"01:15.250\"", info);
        // Level 1 has no saved yellow head time, so it shows Need Help!, and as the first page it
        // has no InfoPrevious.
        Assert.Contains("YellowCountdown \"Need Help!\"", info);
        Assert.DoesNotContain("InfoPrevious", info);

        run.Do("click InfoNextPage", "frames 10");
        info = run.Show();
        Assert.Contains("LevelNr \"Level 2\"", info);
        // Level 2's yellow head, saved an hour back, counts down from just under two hours, while
        // its blue head, with no save, needs help; this page has no InfoNextPage.
        Assert.Matches("YellowCountdown \"01h 59m 5\\ds\"", info);
        Assert.Contains("BlueCountdown \"Need Help!\"", info);
        Assert.DoesNotContain("InfoNextPage", info);

        run.Do("click InfoPrevious", "frames 10");
        Assert.Contains("LevelNr \"Level 1\"", run.Show());
        // Playing from the second page selects level index 1, and after the load the scene is
        // still Runner_levels.
        run.Do("click InfoNextPage", "frames 10", "click InfoPlay", "frames 10");
        Assert.Equal(1, PersistantData.LevelToPlay);
        run.Do("frames 200");
        Assert.Equal("Runner_levels", run.Scene);
    }

    [Fact]
    public void ContinueOpensTheNextLevelAndHomeGoesToTheMenu()
    {
        using GameRun first = NewSave();
        // With levels 0 and 1 finished and progress at 2, MapContinue opens Level 3's info page;
        // InfoMap then returns to the map, and MapHome loads the CharacterSelect scene.
        Finished(0);
        Finished(1);
        SaveLoad.SaveLevelProgress(2);
        GameRun run = ToRunnerMap(first, 1);
        run.Do("click MapContinue", "frames 10");
        Assert.Contains("LevelNr \"Level 3\"", run.Show());
        run.Do("click InfoMap", "frames 10", "click MapHome", "frames 200");
        Assert.Equal("CharacterSelect", run.Scene);
    }

    [Fact]
    public void ANewlyReachedLevelIsUnlockedOnTheMapOnce()
    {
        using GameRun first = NewSave();
        // Levels are finished without SaveLevelProgress. Opened from level 0, the map shows the
        // third button enabled with its star image lit, the second button disabled, and it records
        // 2 unlocked levels.
        Finished(0);
        Finished(1);
        GameRun run = ToRunnerMap(first, 0);
        Assert.Contains("MapLevel_2 [button, disabled]", run.Show());
        Assert.Contains("MapLevel_3 [button]", run.Show());
        Assert.True(GameRun.Find<LevelScore>().LevelButtons[2].GetComponent<LevelButton>().StarImage.gameObject.activeSelf);
        Assert.Equal(2, SaveLoad.LoadUnlockedLevels());
    }

    [Fact]
    public void PagingFromADisabledLevelToAnEnabledOneLetsItBePlayed()
    {
        using GameRun first = NewSave();
        Finished(0);
        SaveLoad.SaveLevelProgress(1);
        GameRun run = ToRunnerMap(first, 1);
        // Level index 1 is disabled after the map opened, so paging to it from Level 1 disables
        // InfoPlay; paging back to Level 1 lets it be played again.
        GameData.Levels.GetLevelData(1).IsDisabled = true;
        run.Do("click MapLevel_1", "frames 10", "click InfoNextPage", "frames 10");
        Assert.Contains("InfoPlay [button, disabled]", run.Show());
        run.Do("click InfoPrevious", "frames 10", "click InfoPlay", "frames 10");
        Assert.Equal(0, PersistantData.LevelToPlay);
    }

    /// <summary>
    /// After the last level a map with a button to spare still opens; the pregame screen puts its
    /// stars along the goal bar.
    /// </summary>
    [Fact]
    public void AMapWithASpareButtonOpensAfterTheLastLevelAndThePregameStarsSpreadOverTheBar()
    {
        using GameRun first = NewSave();
        // All four levels are finished with progress at 3, then a fifth button is added to the
        // score's list, so the reopened map has a button to spare; reopening must log no errors
        // and show MapLevel_4 enabled.
        for (int level = 0; level < 4; level++) Finished(level);
        SaveLoad.SaveLevelProgress(3);
        GameRun run = ToRunnerMap(first, 3);
        LevelMapController map = GameRun.Find<LevelMapController>();
        UnityEngine.UI.Button spare = Build.Button("MapLevel_5", map.levelScore.transform);
        Build.Text("Number", spare.transform);
        map.levelScore.LevelButtons.Add(spare);
        run.Do("click MapBack", "frames 40");
        map.OpenLevelMap(false);
        run.Do("frames 40");
        Assert.Empty(PlayerLoop.Errors);
        Assert.Contains("MapLevel_4 [button]", run.Show());

        // LoadAchievedScore on the first level's button places the three stars along the goal bar:
        // their x positions rise and are evenly spaced, checked to three decimal places.
        PreGameScreen pregame = map.PregameScreen.GetComponent<PreGameScreen>();
        pregame.gameObject.SetActive(true);
        pregame.LoadAchievedScore(map.levelScore.LevelButtons[0].GetComponent<LevelButton>());
        float[] x = { pregame.Star1.transform.localPosition.x, pregame.Star2.transform.localPosition.x, pregame.Star3.transform.localPosition.x };
        Assert.True(x[0] < x[1] && x[1] < x[2]);
        Assert.Equal(x[1] - x[0], x[2] - x[1], 3);
    }
}
