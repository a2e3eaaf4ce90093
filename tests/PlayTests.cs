/*
 * Plays whole levels from the menu through GameRun. Play picks a level the way the level map does
 * and waits for the arrival. The tests then fly with keys, touches and the dash, and read the game
 * state, energy lives, end screens and saved level data. FlyHome expects a level already started
 * by Play and carries it to the end screen. Lives are read and spent through EnergyControl, and
 * results are read back with SaveLoad.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A level chosen in the menu is loaded beside it, the balloon brings the character in, the
/// keys and touches fly it, and the end balloon ends the level with the end screens.
/// </summary>
public class PlayTests
{
    /// <summary>
    /// Each test compares the character's position with this point after the arrival or a respawn.
    /// </summary>
    static readonly Vector3 Spawn = Player.Scenes.LevelScene.SpawnPosition;

    /// <summary>Starts a level the way the level map does and waits for the balloon to land.</summary>
    static void Play(GameRun run, int level)
    {
        // Both values are set before StartLevel. The Pickup quest is used for every level played
        // here.
        PersistantData.QuestTypeToPlay = QuestType.Pickup;
        PersistantData.LevelDataToPlay = Player.GameData.Levels.GetLevelData(level);
        Globals.GameGlobals.ui_managerMenu.StartLevel();
        // The 290 frames cover the load and the balloon's landing, after which the state is Ready.
        run.Do("frames 290");
    }

    /// <summary>A hop to the right that lands in the end balloon's basket, then its countdown and the
    /// end screen's delay.</summary>
    static void FlyHome(GameRun run)
    {
        // With these frame counts, the end-screen theory expects GameEnd for each level it flies.
        run.Do("key RightArrow down", "frames 80", "key RightArrow up", "frames 520");
    }

    static GameManager Game { get { return GameManager.gameManager; } }
    static FlightControlled Character { get { return GameManager.gameManager.localCharacter; } }

    [Fact]
    public void AChosenLevelIsFlownFromTheStartBalloonToTheEndScreenAndSaved()
    {
        using GameRun run = GameRun.Returning();
        // Pip id 1 with skin id 1 gives the character named Bolt in the bolt_gold skin, as checked
        // once the level is up.
        PersistantData.selectedPipID = 1;
        PersistantData.selectedPipSkinID = 1;
        Play(run, 1);

        Assert.Contains("scene LVL_Forest", run.Show());
        Assert.Equal(GameManager.GameStates.Ready, Game.getGameState);
        Assert.Equal(Spawn, Character.transform.position);
        Assert.Equal("Bolt", Character.characterInfo.name);
        Assert.Same(Character.characterInfo.FlightSettings, Character.flightSettings);
        Assert.Equal("bolt_gold", Character.Model.GetComponentInChildren<Spine.Unity.SkeletonAnimation>().initialSkinName);

        // Holding right moves the state from Ready to Flight and spends energy: after 40 frames it
        // is above 0.1 and at least 0.5 below the full E_energy.
        run.Do("key RightArrow down", "frames 40");
        Assert.Equal(GameManager.GameStates.Flight, Game.getGameState);
        Assert.True(Character.transform.position.x > Spawn.x && Character.transform.position.y > Spawn.y);
        float spent = Character.currentEnergy;
        Assert.InRange(spent, 0.1f, Character.flightSettings.E_energy - 0.5f);
        Assert.Contains("EnergyMeter [slider 0.", run.Show());
        Assert.InRange(Character.ui_ingame._energyBar.material.GetFloat("_Cutoff"), 0.1f, 0.9f);
        Spine.AnimationState body = Character.Model.GetComponentInChildren<Spine.Unity.SkeletonAnimation>().state;
        Assert.Equal("flyAnimationName", body.GetCurrent(0).Animation.Name);
        // After release, energy has not fallen more than 0.7 below the reading taken in flight,
        // and 90 more frames see the character landed.
        run.Do("frames 40", "key RightArrow up", "frames 40");
        Assert.True(Character.currentEnergy > spent - 0.7f);
        run.Do("frames 90");
        Assert.Equal(FlightControlled.Flight_States.Landed, Character.flightState);

        Balloon end = GameObject.Find("EndBalloon").GetComponent<Balloon>();
        // By 260 frames the end balloon's fifth lamp is fully lit and the state is GameEnd.
        run.Do("frames 260");
        Assert.Equal(1f, end._lamp5.color.a);
        Assert.Equal(GameManager.GameStates.GameEnd, Game.getGameState);

        run.Do("frames 120");
        string screen = run.Show();
        Assert.Contains("StageName \"The Forest\"", screen);
        Assert.Contains("Header \"Stage Clear\"", screen);
        // The screen's amount and the saved soft currency agree at 25.
        Assert.Contains("Amount \"X25\"", screen);
        Assert.Matches("Time_Count \"00:0[0-9]\\.[0-9]{3}\"", screen);
        Assert.Equal(25, SaveLoad.SoftCurrency);

        // The button toggles between Rewards and Totals, and toggling pays nothing more.
        run.Do("click TotalsRewardsButton");
        Assert.Contains("SubHeader \"Rewards\"", run.Show());
        run.Do("click TotalsRewardsButton");
        Assert.Contains("SubHeader \"Totals\"", run.Show());
        Assert.Equal(25, SaveLoad.SoftCurrency);

        // The save records the level as finished, no pickup score, the same duration as the flight
        // data, and the forest as last played.
        LevelData_Save save = SaveLoad.LoadLevelData(0, 1);
        Assert.Equal(1, save.LevelFinished);
        Assert.Equal(0, save.Q_Pickup_Score);
        Assert.Equal(Game.activeFlightData.Duration, save.LevelTime);
        Assert.Equal("LVL_Forest", SaveLoad.LoadLastPlayedData().SceneName);

        // Do must return an empty string. Going home unloads the level scene and shows the main
        // menu instead of the levels.
        Assert.Equal("", run.Do("click Home", "frames 30"));
        Assert.DoesNotContain("scene LVL_Forest", run.Show());
        Assert.True(Globals.GameGlobals._MainMenuObject.activeSelf);
        Assert.False(Globals.GameGlobals._LevelsObject.activeSelf);
        Assert.Empty(PlayerLoop.Errors);
    }

    [Fact]
    public void TheFirstRunStartsTheIntroductionAtTheSpawnPointAndSpendsNoEnergy()
    {
        using GameRun first = new GameRun();
        // A fresh run with no save. After tutorial step 1 is saved, it restarts as a returning
        // run, which opens the introduction.
        first.Do("frames 60");
        SaveLoad.SaveTutorialStep(1);
        GameRun run = first.RestartReturning();
        run.Do("frames 120");

        Assert.Contains("scene LVL_Introduction", run.Show());
        Assert.True(Game.FirstRun);
        Assert.Equal(Spawn, Character.transform.position);
        run.Do("frames 20");
        Assert.Equal(GameManager.GameStates.Ready, Game.getGameState);
        run.Do("key RightArrow down", "frames 40");
        Assert.Equal(GameManager.GameStates.Flight, Game.getGameState);
        // In the first run, flight spends no energy and the meter is not shown.
        Assert.Equal(Character.flightSettings.E_energy, Character.currentEnergy);
        Assert.DoesNotContain("EnergyMeter", run.Show());
    }

    [Fact]
    public void TheObstacleCrashesTheCharacterWithAKnockbackAndALifeBringsItBackByBalloon()
    {
        using GameRun run = GameRun.Returning();
        Play(run, 1);
        // Flying left for 100 frames meets the obstacle. The loop waits up to thirty two-frame
        // steps for the crash.
        run.Do("key LeftArrow down", "frames 100", "key LeftArrow up");
        for (int i = 0; i < 30 && !Character.IsCrashed; i++) run.Do("frames 2");

        Assert.Equal(GameManager.GameStates.Crashed, Game.getGameState);
        Assert.True(Character.RB2d.velocity.x > 0, "knocked back away from the obstacle");
        Assert.Equal(DeathType.DeathEnv, SaveLoad.data_level.deathType);
        // The crash itself still leaves 5 lives. 130 frames later one life is spent and the crash
        // is over, and 150 more bring the character back by balloon to Spawn in Ready.
        Assert.Equal(5, Globals.GameGlobals.energyControl._currentEnergy);

        run.Do("frames 130");
        Assert.Equal(4, Globals.GameGlobals.energyControl._currentEnergy);
        Assert.False(Character.IsCrashed);
        run.Do("frames 150");
        Assert.Equal(GameManager.GameStates.Ready, Game.getGameState);
        Assert.Equal(Spawn, Character.transform.position);
    }

    [Fact]
    public void PauseHoldsTheFlightAndResumeTakesItUp()
    {
        using GameRun run = GameRun.Returning();
        Play(run, 1);
        // Pause is clicked with right still held, and the position is recorded at that moment.
        run.Do("key RightArrow down", "frames 20", "click PauseButton");
        Vector3 held = Character.transform.position;

        run.Do("frames 30");
        Assert.Equal(GameManager.GameStates.Pause, Game.getGameState);
        // Time scale 0 holds physics, so the position does not change through 30 frames.
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("PauseTitle \"Paused\"", run.Show());
        Assert.Equal(held, Character.transform.position);

        run.Do("click ResumeButton", "frames 10");
        Assert.Equal(GameManager.GameStates.Flight, Game.getGameState);
        Assert.DoesNotContain("Paused", run.Show());
        // After resuming, the held flight goes on and the character moves again.
        Assert.NotEqual(held, Character.transform.position);
    }

    [Theory]
    [InlineData("touch 200 540", -1f)]
    [InlineData("touch 1700 540", 1f)]
    public void ATouchBesideTheCharacterTurnsItThatWayAndThrusts(string touch, float side)
    {
        using GameRun run = GameRun.Returning();
        Play(run, 1);
        // A touch at screen x 200 is left of the character and one at x 1700 is right of it. side
        // is the sign expected in direction, UI scale and velocity.
        run.Do(touch, "frames 40");

        Assert.Equal(side, Character.CharacterDirection.x);
        Assert.Equal(side, Character.ui_ingame.transform.localScale.x);
        Assert.Equal(side, Mathf.Sign(Character.RB2d.velocity.x));
        Assert.True(Character.transform.position.y > Spawn.y + 1f);
    }

    [Fact]
    public void TouchesOnBothSidesThrustStraightUp()
    {
        using GameRun run = GameRun.Returning();
        Play(run, 1);
        // Two touches held at once, one on each side: UpForce is on and x stays within 0.1 of
        // Spawn.
        run.Do("touch 200 540 0", "touch 1700 540 1", "frames 40");

        Assert.True(Character.UpForce);
        Assert.True(Character.transform.position.y > Spawn.y + 1f);
        Assert.InRange(Character.transform.position.x, Spawn.x - 0.1f, Spawn.x + 0.1f);
    }

    [Fact]
    public void TheDashBurstsAlongTheFlight()
    {
        using GameRun run = GameRun.Returning();
        Play(run, 1);
        // LeftShift for one frame, after 30 frames of flight, starts the special: speed lies in
        // 25–31. Thirty frames later it has ended and the character is not swiped.
        run.Do("key RightArrow down", "frames 30", "key LeftShift down", "frames 1", "key LeftShift up");

        Assert.True(Character.characterSpecial.IsOn);
        Assert.InRange(Character.RB2d.velocity.magnitude, 25f, 31f);
        run.Do("frames 30");
        Assert.False(Character.characterSpecial.IsOn);
        Assert.False(Character.IsSwiped);
    }

    /// <summary>Retry and the next level cost a life, as a play from the map does; without one the
    /// refill is offered and the end screen stays.</summary>
    [Theory]
    [InlineData(1, "RetryButton", 5, "LVL_Forest")]
    [InlineData(1, "NextStage", 5, "LVL_Caves")]
    [InlineData(3, "NextStage", 5, null)]
    [InlineData(1, "RetryButton", 0, null)]
    [InlineData(1, "NextStage", 0, null)]
    public void TheEndScreenRetriesOrGoesOnToTheNextLevelForALifeOrHomeAfterTheLast(int level, string button, int lives, string scene)
    {
        using GameRun run = GameRun.Returning();
        Play(run, level);
        FlyHome(run);
        Assert.Equal(GameManager.GameStates.GameEnd, Game.getGameState);
        EnergyControl energy = Globals.GameGlobals.energyControl;
        while (energy._currentEnergy > lives) energy.UseEnergy();

        Assert.Equal("", run.Do("click " + button, "frames 290"));
        // Only the level scene lines are kept, so the list shows which level, if any, was loaded.
        string[] scenes = run.Show().Split('\n').Where(l => l.StartsWith("scene LVL_")).ToArray();
        // With no lives, the forest stays loaded and the end screen stays with a confirm button,
        // at 0 energy.
        if (lives == 0)
        {
            Assert.Equal(new[] { "scene LVL_Forest" }, scenes);
            Assert.Equal(GameManager.GameStates.GameEnd, Game.getGameState);
            Assert.Contains("StageClearPanel", run.Show());
            Assert.Contains("ConfirmBtn [button]", run.Show());
            Assert.Equal(0, energy._currentEnergy);
            return;
        }
        // Level 3 has no next stage: the game goes home, loads no level scene and spends no life.
        if (scene == null)
        {
            Assert.Empty(scenes);
            Assert.True(Globals.GameGlobals._MainMenuObject.activeSelf);
            Assert.Equal(5, energy._currentEnergy);
            return;
        }
        // Otherwise one level scene is loaded and one of the five lives is spent. The character is
        // at Spawn in Ready, and the end screen's character info sits at y −2000.
        Assert.Equal(new[] { "scene " + scene }, scenes);
        Assert.Equal(4, energy._currentEnergy);
        Assert.Equal(GameManager.GameStates.Ready, Game.getGameState);
        Assert.Equal(Spawn, Character.transform.position);
        Assert.DoesNotContain("StageClearPanel", run.Show());
        Assert.Equal(-2000f, GameRun.Find<UI_EndScreen>().ui_CharacterInfo.transform.localPosition.y);
    }

    [Fact]
    public void ABetterTimeAndMoreStarsSavedBeforeAreKept()
    {
        using GameRun run = GameRun.Returning();
        // A saved record of 1 second and 3 stars beats this run. It is kept, and the last played
        // data reports 3 old stars.
        LevelData_Save best = SaveLoad.LoadLevelData(0, 1);
        best.LevelTime = 1f;
        best.Q_Pickup_Score = 3;
        SaveLoad.SaveLevelData(best);
        Play(run, 1);
        FlyHome(run);

        LevelData_Save save = SaveLoad.LoadLevelData(0, 1);
        Assert.Equal(1f, save.LevelTime);
        Assert.Equal(3, save.Q_Pickup_Score);
        Assert.Equal(3, SaveLoad.LoadLastPlayedData().OldStars);
    }
}
