using System;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;
using LevelScene = Player.Scenes.LevelScene;

/// <summary>
/// The quest a level hands out. The robot of the level wakes with it, the quest controller
/// shows the items of the quest being played, and the run ends when the quest is done, with the
/// quest's score as the level's stars and the robot's quest line saved.
/// </summary>
public class QuestTests
{
    static GameManager Game { get { return GameManager.gameManager; } }
    static FlightControlled Character { get { return GameManager.gameManager.localCharacter; } }
    static Pip_QuestController Quests { get { return Pip_QuestController.Instance; } }
    static PipQuest Quest { get { return Pip_QuestController.Instance.ActiveQuest; } }

    /// <summary>Starts a level with a quest the way the level map does and waits for the landing.</summary>
    internal static void Play(GameRun run, int level, QuestType type)
    {
        PersistantData.QuestTypeToPlay = type;
        PersistantData.LevelDataToPlay = GameData.Levels.GetLevelData(level);
        Globals.GameGlobals.ui_managerMenu.StartLevel();
        run.Do("frames 290");
    }

    static T Item<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    /// <summary>
    /// Flies with the arrow keys (both for straight up) towards a point: thrust while below it or
    /// while it lies to the side, fall while above it. Stops there, when done says so or when the
    /// flight is over.
    /// </summary>
    internal static void FlyTo(GameRun run, Vector3 target, Func<bool> done = null, int steps = 400)
    {
        bool left = false, right = false;
        for (int i = 0; i < steps && Game.getGameState == GameManager.GameStates.Flight || i == 0; i++)
        {
            Vector2 ahead = (Vector2)(target - Character.transform.position) - Character.RB2d.velocity * 0.4f;
            if (done != null ? done() : ahead.magnitude < 1f) break;
            bool thrust = ahead.y > 0 || (Mathf.Abs(ahead.x) > 1f && ahead.y > (left || right ? -4f : -1f));
            bool l = thrust && ahead.x < 1f, r = thrust && ahead.x > -1f;
            if (l != left) run.Do("key LeftArrow " + (l ? "down" : "up"));
            if (r != right) run.Do("key RightArrow " + (r ? "down" : "up"));
            left = l;
            right = r;
            run.Do("frames 2");
        }
        run.Do("key LeftArrow up", "key RightArrow up");
    }

    internal static void Collect(GameRun run, string name)
    {
        Pip_QuestItem item = Item<Pip_QuestItem>(name);
        FlyTo(run, item.transform.position, () => item._isCollected);
    }

    [Fact]
    public void APickupQuestFromTheMapIsCarriedToTheRobotAndEndsTheLevelWithItsStars()
    {
        using GameRun first = new GameRun();
        first.Do("frames 60");
        SaveLoad.SaveLevelData(new LevelData_Save { Area = 0, Level = 1, IsUnlocked = true });
        GameRun run = first.RestartReturning();
        run.Do("frames 60");
        PersistantData.selectedPipID = 0;
        run.Do("click ui_Play", "frames 60", "click ui_Play", "frames 200", "click LVL_Forest_Pickup", "frames 60", "click StagePlay");
        string banner = "";
        for (int i = 0; i < 40 && banner == ""; i++) banner = run.Do("frames 10", "show").Split('\n').FirstOrDefault(l => l.Contains("QuestHeader")) ?? "";
        Assert.Equal("QuestHeader \"Bring Ben three parts\"", banner.Trim());
        run.Do("frames 150");

        Assert.Contains("scene LVL_Forest", run.Show());
        Assert.Same(GameData.QuestCatalogs[0], Quests._QuestOwner.questCatalog);
        Assert.Same(GameData.Quests[QuestType.Pickup], Quest);
        Assert.Equal(QuestProgress.Active, Quest.progress);
        Assert.Equal(3, Quest.Target);
        Assert.False(GameObject.Find("Balloon1"));
        UI_PickupCounterBar counter = Game.gameUI.ui_pickupCounterBar;

        run.Do("key RightArrow down", "frames 4", "key RightArrow up");
        for (int i = 0; i < 3; i++)
        {
            Collect(run, "Pickup" + (i + 1));
            Assert.Equal(i + 1, Character.pickupBackpack.questItems_Stored);
        }
        Assert.Equal(counter._carryColor, counter._ScoreMarkers[0].color);
        Assert.Same(Game.Pickup_Drop, counter._ScoreMarkers[0].sprite);
        Assert.Equal(counter._emptyColor, counter._ScoreMarkers[1].color);

        FlyTo(run, LevelScene.QuestGiverPosition, () => Character.pickupBackpack.questItems_Stored == 0);
        run.Do("frames 30");
        Assert.Equal(3, Quest.Delivered);
        Assert.Equal(QuestProgress.ReadyToFinish, Quest.progress);
        Assert.Equal(GameManager.GameStates.GameEnd, Game.getGameState);
        Assert.Equal(counter._deliveredColor, counter._ScoreMarkers[2].color);
        Assert.Equal(5, Quests.GetStarScore());
        run.Do("frames 150");
        Assert.Equal(QuestProgress.Finish, Quest.progress);
        Assert.Contains("Header \"Stage Clear\"", run.Show());
        Assert.Equal(5, SaveLoad.LoadLevelData(0, 1).Q_Pickup_Score);
        Assert.Equal(QuestType.Pickup, SaveLoad.LoadLastPlayedData().QType);
    }

    [Fact]
    public void TimeTrialBalloonsArePoppedInOrderAndScoredByTheirPopTime()
    {
        using GameRun run = GameRun.Returning();
        Play(run, 1, QuestType.TimeTrial);
        QuestItem_Holder holder = Quests.GetActiveItemHolder();
        Balloon_QuestItem[] balloons = holder.questItemsList.Cast<Balloon_QuestItem>().ToArray();
        Assert.Equal(3, Quest.Target);
        Assert.All(balloons, b => Assert.False(b._coll.enabled));

        run.Do("key RightArrow down", "frames 4", "key RightArrow up");
        Assert.True(balloons[0]._isActive);
        Assert.False(balloons[1]._isActive);
        Assert.Same(balloons[0], Game.gameUI.ui_WaypointMarker._BalloonNext);
        for (int i = 0; i < 3; i++)
        {
            Balloon_QuestItem balloon = balloons[i];
            FlyTo(run, balloon.transform.position, () => balloon._isCollected);
            Assert.True(balloon._isCollected, "balloon " + (i + 1));
            Assert.Equal(4, balloon.SpriteNum);
            if (i < 2) Assert.Same(balloons[i + 1], Game.gameUI.ui_WaypointMarker._BalloonNext);
        }
        Assert.Equal("3 / 3", Game.gameUI.ui_balloonFeedback._countField.text);
        Assert.Equal(15f, Quests.GetQuestScore());
        Assert.Equal(GameManager.GameStates.GameEnd, Game.getGameState);
        Assert.Equal(5, SaveLoad.LoadLevelData(0, 1).Q_Time_Score);
        Assert.True(PlayerLoop.Errors.Count == 0, string.Join("\n", PlayerLoop.Errors));
    }

    /// <summary>
    /// A balloon not popped in time bursts: it counts as done without score, the next one starts
    /// and the danger shows. A second burst in a row crashes the character; a pop between the two
    /// clears the streak, so the trial ends with the pop's stars only.
    /// </summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ABurstBalloonSkipsToTheNextAndTwoInARowCrash(bool popSecond)
    {
        using GameRun run = GameRun.Returning();
        Play(run, 1, QuestType.TimeTrial);
        QuestItem_Holder holder = Quests.GetActiveItemHolder();
        Pip_QuestItem[] balloons = holder.questItemsList;
        run.Do("key RightArrow down", "frames 4", "key RightArrow up", "frames 490");

        Assert.Equal(1, holder.MissStreak);
        Assert.Equal(1, Quest.Delivered);
        Assert.Equal(0f, Quests.GetQuestScore());
        Assert.True(Game.gameUI.ui_Danger._dangerOn);
        Assert.False(balloons[0]._isActive);
        Assert.True(balloons[1]._isActive);

        if (!popSecond)
        {
            run.Do("frames 490");
            Assert.Equal(GameManager.GameStates.Crashed, Game.getGameState);
            Assert.Equal(DeathType.DeathBallon, SaveLoad.data_level.deathType);
            Assert.False(Game.gameUI.ui_Danger._dangerOn);
            Assert.All(balloons, b => Assert.False(b._isActive));
            return;
        }
        FlyTo(run, balloons[1].transform.position, () => balloons[1]._isCollected);
        Assert.Equal(0, holder.MissStreak);
        Assert.False(Game.gameUI.ui_Danger._dangerOn);
        run.Do("frames 490");
        Assert.Equal(GameManager.GameStates.GameEnd, Game.getGameState);
        Assert.Equal(5f, Quests.GetQuestScore());
        Assert.Equal(1, SaveLoad.LoadLevelData(0, 1).Q_Time_Score);
    }

    /// <summary>
    /// Each puzzle point adds a bend to the sticky tape that the character pulls; the last point
    /// finishes the tape and the quest, while a tape pulled past its length resets the quest.
    /// </summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void PuzzlePointsExtendTheStickyTapeThatMustNotGetTooLong(bool tooLong)
    {
        using GameRun run = GameRun.Returning();
        Play(run, 1, QuestType.Puzzle);
        StickyTape tape = Character._stickyTape;
        LineRenderer line = tape.GetComponent<LineRenderer>();
        run.Do("key RightArrow down", "frames 4", "key RightArrow up");
        Collect(run, "PuzzlePoint1");
        Assert.True(tape.isActive);
        Assert.Equal(2, line.positionCount);
        Assert.Equal(1, Quest.Delivered);

        if (tooLong)
        {
            FlyTo(run, LevelScene.PuzzlePositions[0] + new Vector3(45f, 2f, 0f), () => !tape.isActive);
            Assert.False(tape.isActive);
            Assert.Equal(0, line.positionCount);
            Assert.Equal(QuestProgress.Reset, Quest.progress);
            Assert.Equal(0, Quest.Delivered);
            return;
        }
        Collect(run, "PuzzlePoint2");
        Assert.Equal(3, line.positionCount);
        Assert.Equal(Vector3.Distance(LevelScene.PuzzlePositions[0], LevelScene.PuzzlePositions[1]), tape._lengthFixed, 3);
        Assert.True(tape.TotalLength > tape._lengthFixed);
        Collect(run, "PuzzlePoint3");
        Assert.True(tape.isDone);
        Assert.Equal(GameManager.GameStates.GameEnd, Game.getGameState);
        run.Do("frames 130");
        Assert.Equal(QuestProgress.Finish, Quest.progress);
    }

    /// <summary>Lands in the end balloon's basket and waits for its countdown and the end screen.</summary>
    static void FlyHome(GameRun run)
    {
        FlyTo(run, LevelScene.EndPosition + Vector3.up);
        run.Do("frames 420");
    }

    /// <summary>
    /// A new player's first flight plays the robot's activation quest, which has no items: the
    /// tutorial's hint waits for the robot, and flying to it wakes it. The lightning's end
    /// finishes the quest, and the Forest that follows a slow way out waits with its balloon
    /// broken. The robot's line moves on: on the map its next quest counts down
    /// and a star unlocks it.
    /// </summary>
    [Fact]
    public void ANewPlayerWakesTheRobotWhoseQuestLineThenCountsDownToItsNextQuest()
    {
        using GameRun first = new GameRun();
        first.Do("frames 60", "click PlayButton", "frames 200");
        QuestCatalog ben = GameData.QuestCatalogs[0];
        Assert.Same(ben.pip_ActivationQuest, Quest);
        Assert.Equal(0, Quest.Target);
        first.Do("key LeftArrow down", "frames 40", "key LeftArrow up", "frames 530");
        Assert.Equal(GameManager.GameStates.Ready, Game.getGameState);

        TutorialOrb hint = Item<TutorialOrb>("Orb_ActivateRobot");
        FlyTo(first, hint.transform.position, () => hint.GetComponentInChildren<TMPro.TMP_Text>() != null);
        FlyTo(first, LevelScene.QuestGiverPosition, () => Quest.progress == QuestProgress.ReadyToFinish);
        Assert.Equal(QuestProgress.ReadyToFinish, Quest.progress);
        first.Do("frames 10");
        Assert.Equal("Completed!", hint.GetComponentInChildren<TMPro.TMP_Text>().text);
        Assert.True(GameObject.Find("Orb_LandInHand"));

        FlyTo(first, new Vector3(-30f, 14f, 0f), () => Character.flightState == FlightControlled.Flight_States.DisabledKeepVelocity);
        first.Do("frames 330");
        Assert.Contains("scene LVL_Forest", first.Show());
        Assert.True(ben.IsActivated());
        // Left slowly, the old character stands where the Forest's exit must not be.
        first.Do("frames 600");
        Assert.Contains("scene LVL_Forest", first.Show());
        Assert.True(GameObject.Find("BrokenBalloon"));

        SaveLoad.SaveCurrency(0, 1);
        SaveLoad.SaveTutorialStep(2);
        GameRun run = first.Restart();
        run.Do("frames 60");
        PersistantData.selectedPipID = 0;
        run.Do("click ui_Play", "frames 60", "click ui_Play", "frames 200", "click LevelSelect_2", "frames 30");
        Assert.True(GameData.QuestCatalogs[0].IsActivated());
        Assert.Matches("QuestCountdown1 \"59m:5\\d\"", run.Show());
        Assert.Contains("QuestText3 \"Wake Narcis up\"", run.Show());
        run.Do("click QuestUnlock1", "frames 40", "click ConfirmBtn", "frames 40");
        Assert.Contains("QuestText1 \"Bring Ben three parts\"", run.Show());
        Assert.True(PlayerLoop.Errors.Count == 0, string.Join("\n", PlayerLoop.Errors));
    }

    /// <summary>
    /// Once a level's pickup quest is done the map offers its photo quest. The robot tells a
    /// visitor its quest; a photo spot counts once the player has stayed in it for a second, and
    /// the last spot ends the level.
    /// </summary>
    [Fact]
    public void APhotoQuestFromTheMapCountsItsSpotsAfterAStayAndTheRobotTellsIt()
    {
        using GameRun first = new GameRun();
        first.Do("frames 60");
        SaveLoad.SaveLevelData(new LevelData_Save { Area = 0, Level = 1, IsUnlocked = true, Q_Pickup_Score = 3 });
        GameRun run = first.RestartReturning();
        run.Do("frames 60");
        PersistantData.selectedPipID = 0;
        run.Do("click ui_Play", "frames 60", "click ui_Play", "frames 200", "click LVL_Forest_Photo", "frames 60");
        Assert.Contains("StageQuest \"Take a picture\"", run.Show());
        run.Do("click StagePlay", "frames 400");
        Assert.Equal(GameManager.GameStates.Ready, Game.getGameState);
        Assert.Same(Quests.photoQuest, Quest);
        Assert.Equal(2, Quest.Target);
        run.Do("key RightArrow down", "frames 4", "key RightArrow up");
        FlyTo(run, LevelScene.QuestGiverPosition, () => run.Show().Contains("Take a photo for me!"));
        Assert.Contains("Take a photo for me!", run.Show());

        Pip_QuestItem spot = Item<Pip_QuestItem>("PhotoSpot2");
        FlyTo(run, spot.transform.position, () => Vector2.Distance(Character.transform.position, spot.transform.position) < 1.2f);
        Assert.Equal(0, Quest.Delivered);
        FlyTo(run, spot.transform.position, () => spot._isCollected);
        Assert.Equal(1, Quest.Delivered);
        Collect(run, "PhotoSpot1");
        Assert.Equal(GameManager.GameStates.GameEnd, Game.getGameState);
        run.Do("frames 150");
        Assert.Equal(QuestProgress.Finish, Quest.progress);
        Assert.Contains("Header \"Stage Clear\"", run.Show());
        Assert.True(PlayerLoop.Errors.Count == 0, string.Join("\n", PlayerLoop.Errors));
    }

    [Fact]
    public void TheBackpackTakesPickupsUpToTheCarryLimitUntilTheRobotTakesThem()
    {
        using GameRun run = GameRun.Returning();
        Play(run, 1, QuestType.Pickup);
        Character.flightSettings.O_MaxPickupCarryAmount = 2;
        Pip_QuestItem third = Item<Pip_QuestItem>("Pickup3");
        run.Do("key RightArrow down", "frames 4", "key RightArrow up");
        Collect(run, "Pickup1");
        Collect(run, "Pickup2");
        Assert.True(Character.pickupBackpack._isfull);
        Assert.False(third._isActive);
        FlyTo(run, third.transform.position);
        run.Do("frames 10");
        Assert.False(third._isCollected);
        Assert.Equal(2, Character.pickupBackpack.questItems_Stored);

        FlyTo(run, LevelScene.QuestGiverPosition, () => Quest.Delivered == 2);
        run.Do("frames 60");
        Assert.Contains("Thanks! Only 1 more!", run.Show());
        Assert.Equal(0, Character.pickupBackpack.questItems_Stored);
        UI_PickupCounterBar counter = Game.gameUI.ui_pickupCounterBar;
        Assert.Equal(new[] { counter._deliveredColor, counter._deliveredColor, counter._emptyColor }, counter._ScoreMarkers.Take(3).Select(m => m.color));
        Assert.Equal(2f, Quests.GetQuestScore());
        Assert.True(third._isActive);
        Collect(run, "Pickup3");
        Assert.Equal(GameManager.GameStates.Flight, Game.getGameState);
    }

    /// <summary>
    /// A hard hit on the ground drops the last pickup carried, which flies back to where it lay; a
    /// crash into an obstacle starts the quest again from the balloon, with every pickup back.
    /// </summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void CarriedPickupsAreDroppedOnAHardHitAndAllBackAfterACrash(bool crash)
    {
        using GameRun run = GameRun.Returning();
        Play(run, 1, QuestType.Pickup);
        Pickup_QuestItem first = Item<Pickup_QuestItem>("Pickup1");
        run.Do("key RightArrow down", "frames 4", "key RightArrow up");
        Collect(run, "Pickup1");
        Assert.Equal(1, Character.pickupBackpack.questItems_Stored);

        if (crash)
        {
            FlyTo(run, LevelScene.ObstaclePosition, () => Character.IsCrashed);
            Assert.Equal(GameManager.GameStates.Crashed, Game.getGameState);
            run.Do("frames 280");
            Assert.Equal(GameManager.GameStates.Ready, Game.getGameState);
        }
        else
        {
            run.Do("frames 45", "key LeftShift down", "frames 1", "key LeftShift up");
            for (int i = 0; i < 60 && Character.pickupBackpack.questItems_Stored > 0; i++) run.Do("frames 1");
            run.Do("frames 10");
            Assert.Equal(GameManager.GameStates.Flight, Game.getGameState);
            Assert.NotEqual(LevelScene.PickupPositions[0], first.transform.position);
            Assert.False(first._coll.enabled);
            run.Do("frames 90");
        }
        Assert.Equal(0, Character.pickupBackpack.questItems_Stored);
        Assert.Equal(LevelScene.PickupPositions[0], first.transform.position);
        Assert.False(first._isCollected);
        Assert.True(first._isActive && first._coll.enabled);
        Assert.Equal(QuestProgress.Active, Quest.progress);
        Assert.Equal(0, Quest.Delivered);
    }

    /// <summary>
    /// In the introduction the robot is the tutorial's: the level starts with its pickups out but
    /// no quest, and the robot hands the quest out when the player first reaches it, then takes
    /// what the player carries while the player stays.
    /// </summary>
    [Fact]
    public void TheTutorialRobotHandsItsQuestOutWhenReachedAndTakesWhatIsCarried()
    {
        using GameRun run = GameRun.Returning();
        Play(run, 0, QuestType.Tutorial);
        Assert.True(Quests._QuestOwner.IsTutorialRobot);
        Assert.Equal(QuestProgress.Reset, Quest.progress);
        Assert.Equal(0f, Game.gameUI.ui_pickupCounterBar.GetComponent<CanvasGroup>().alpha);
        run.Do("key RightArrow down", "frames 4", "key RightArrow up");
        for (int i = 0; i < 3; i++) Collect(run, "Pickup" + (i + 1));
        Assert.Equal(3, Character.pickupBackpack.questItems_Stored);
        Assert.Equal(0, Quest.Delivered);

        FlyTo(run, LevelScene.QuestGiverPosition, () => Quest.progress != QuestProgress.Reset);
        Assert.Equal(QuestType.Pickup, SaveLoad.data_level.QuestType);
        run.Do("frames 40");
        Assert.Equal(1f, Game.gameUI.ui_pickupCounterBar.GetComponent<CanvasGroup>().alpha);
        Assert.Equal(3, Quest.Delivered);
        Assert.Equal(GameManager.GameStates.GameEnd, Game.getGameState);
        run.Do("frames 130");
        Assert.Equal(5, SaveLoad.LoadLevelData(0, 0).Q_Pickup_Score);
        Assert.True(PlayerLoop.Errors.Count == 0, string.Join("\n", PlayerLoop.Errors));
    }

    /// <summary>Holds the flying character still at a point for the given frames.</summary>
    static void Hold(GameRun run, Vector3 at, int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Character.transform.position = at;
            Character.RB2d.velocity = Vector2.zero;
            run.Do("frames 1");
        }
    }

    /// <summary>
    /// A stay counts only the player's own stay: the robot's wake trigger fires once for a player
    /// who stays while another body passes through; a photo spot counts a player who takes off
    /// inside it after landing there, but not one knocked out of it by a crash.
    /// </summary>
    [Fact]
    public void AStayCountsWhileThePlayerStaysAndNotAfterTheyLeave()
    {
        using GameRun run = GameRun.Returning();
        Play(run, 1, QuestType.Photo);
        run.Do("key RightArrow down", "frames 4", "key RightArrow up");
        Pip_QuestTrigger wake = Item<Pip_QuestTrigger>("WakeTrigger");
        int fired = 0;
        wake.OnTriggered += () => fired++;
        Hold(run, LevelScene.WakeTriggerPosition, 70);
        Assert.Equal(1, fired);
        GameObject body = new GameObject("Body");
        body.transform.position = LevelScene.WakeTriggerPosition + new Vector3(1f, 0f, 0f);
        body.AddComponent<Rigidbody2D>().gravityScale = 0f;
        body.AddComponent<CircleCollider2D>().radius = 0.3f;
        Hold(run, LevelScene.WakeTriggerPosition, 5);
        body.transform.position = new Vector3(40f, 40f, 0f);
        Hold(run, LevelScene.WakeTriggerPosition, 80);
        Assert.Equal(1, fired);

        Pip_QuestItem landed = Item<Pip_QuestItem>("PhotoSpot1"), crashed = Item<Pip_QuestItem>("PhotoSpot2");
        Character.transform.position = new Vector3(20f, -3f, 0f);
        for (int i = 0; i < 120 && Character.flightState != FlightControlled.Flight_States.Landed; i++) run.Do("frames 1");
        landed.transform.position = Character.transform.position;
        run.Do("frames 2", "key RightArrow down", "frames 2", "key RightArrow up");
        Hold(run, landed.transform.position, 75);
        Assert.True(landed._isCollected);

        crashed.transform.position = LevelScene.ObstaclePosition + new Vector3(1.8f, 0f, 0f);
        run.Do("key RightArrow down", "frames 2", "key RightArrow up");
        Hold(run, crashed.transform.position, 1);
        Character.RB2d.velocity = new Vector2(-8f, 0f);
        run.Do("frames 90");
        Assert.True(Character.IsCrashed);
        Assert.False(crashed._isCollected);
        Assert.Equal(1, Quest.Delivered);
    }

    /// <summary>
    /// The tutorial stage plays the pickup quest with the pickup holder: its pickups stay out and
    /// start with the flight. Its objectives switched off and on again leave a collected item out
    /// of the target.
    /// </summary>
    [Fact]
    public void TheTutorialStagesPickupHolderStartsWithTheFlightAndCountsOnlyItemsLeft()
    {
        using GameRun run = GameRun.Returning();
        Play(run, 0, QuestType.Tutorial);
        QuestItem_Holder holder = Item<QuestItem_Holder>("Quest_Pickup");
        GameObject pickup = Player.Build.Object("Coin", Player.Build.Add<PickupManager>("Pickups", holder.transform).transform);
        Quests.SetupQuest();
        run.Do("key RightArrow down", "frames 4", "key RightArrow up");
        Assert.True(pickup.activeSelf);

        Collect(run, "Pickup1");
        holder.SetQuestObjectives(holder._catalog, Quest);
        holder.SetQuestObjectives(holder._catalog, Quest, true);
        Assert.Equal(2, Quest.Target);
    }

    /// <summary>
    /// Quest items that no level of the start holds: an item set to take its quest line's colour
    /// takes it on setup, and a time-trial balloon reached late, after one reached in time, shows
    /// the late feedback.
    /// </summary>
    [Fact]
    public void AnItemTakesItsQuestLinesColourAndALateBalloonShowsTheLateFeedback()
    {
        using GameRun run = GameRun.Returning();
        QuestItem_Holder holder = new GameObject("Holder").AddComponent<QuestItem_Holder>();
        holder._catalog = GameData.QuestCatalogs[1];
        holder.questItemsList = new Pip_QuestItem[0];
        GameObject item = new GameObject("Item", typeof(SpriteRenderer), typeof(CircleCollider2D));
        item.transform.parent = holder.transform;
        item.AddComponent<Pip_QuestItem>().recolorSprite = true;
        holder.Init();
        Assert.Equal(holder._catalog.QuestCatalog_Color, item.GetComponent<Pip_QuestItem>()._sp.color);

        holder.type = QuestType.TimeTrial;
        TtBalloon balloon = new GameObject("TtBalloon", typeof(SpriteRenderer), typeof(CircleCollider2D)).AddComponent<TtBalloon>();
        balloon._feedbackSprites = Enumerable.Range(0, 5).Select(i => Player.Build.Sprite("score" + i)).ToArray();
        balloon.SetupItem(holder);
        foreach (float time in new[] { 1f, 20f })
        {
            balloon._isCollected = false;
            balloon.SetActiveState(true);
            balloon.ItemScore = time;
            balloon.TriggeredByPlayer();
        }
        Assert.Equal(0, balloon.SpriteNum);
        Assert.Same(balloon._feedbackSprites[0], balloon._sp.sprite);
    }
}
