using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using Xunit;
using Scene = Player.Scenes.LevelScene;

/// <summary>
/// Job 10: a new player gets the intro's pages, then the tutorial level: Eddy holds the character
/// while he talks, the hints wait for their moves, the prompts stop time until the move is made,
/// and the lightning sends the player on to the first level; the next start goes to the menu.
/// </summary>
public class TutorialTests
{
    static FlightControlled Character { get { return GameManager.gameManager.localCharacter; } }
    static UI_Dialog Dialog { get { return GameManager.gameManager.gameUI.ui_dialog; } }
    static TutorialOrb Orb(string name) { return GameObject.Find(name).GetComponent<TutorialOrb>(); }

    /// <summary>A new player past the intro, in the tutorial level and ready to fly.</summary>
    static GameRun Tutorial()
    {
        GameRun run = new GameRun();
        run.Do("frames 60", "click PlayButton", "frames 200");
        return run;
    }

    /// <summary>Flies into Eddy and waits out his two pages.</summary>
    static void MeetEddy(GameRun run)
    {
        run.Do("key RightArrow down", "frames 40", "key RightArrow up", "frames 570");
    }

    static void Until(GameRun run, System.Func<bool> done, int frames = 600)
    {
        for (int i = 0; i < frames && !done(); i++) run.Do("frames 1");
        Assert.True(done());
    }

    [Fact]
    public void ANewPlayerGetsTheIntroAndTheTutorialAndGoesOnToTheFirstLevelWithTheStepsSaved()
    {
        using GameRun run = new GameRun();
        run.Do("frames 60");
        Assert.Contains("Story \"" + Player.Scenes.IntroScene.Pages[0] + "\"", run.Show());
        run.Do("click NextButton");
        Assert.Contains("Story \"" + Player.Scenes.IntroScene.Pages[1] + "\"", run.Show());
        run.Do("click PlayButton", "frames 200");
        Assert.Contains("scene LVL_Introduction", run.Show());
        Assert.Equal(GameManager.GameStates.Ready, GameManager.gameManager.getGameState);

        // Eddy holds the character at his point, talks and shakes the camera.
        run.Do("key RightArrow down", "frames 40", "key RightArrow up", "frames 80");
        Assert.Equal(Scene.EddyPlayerPoint, Character.transform.position);
        Assert.Equal(FlightControlled.Flight_States.DisabledAndKinematic, Character.flightState);
        Assert.True(Dialog.DialogIsActive());
        Assert.Equal(Scene.EddyText[0], Dialog.TextField.text);
        Assert.Contains("ConstantShake EarthquakeHard", Camera.main.GetComponent<ProCamera2DShake>().ShakeLog);
        run.Do("frames 200");
        Assert.Equal(Scene.EddyText[1], Dialog.TextField.text);
        run.Do("frames 250");
        Assert.Equal(GameManager.GameStates.Ready, GameManager.gameManager.getGameState);
        Assert.Equal(FlightControlled.Flight_States.wait, Character.flightState);
        Assert.Equal(Scene.EddyPlayerPoint, Character.transform.position);
        Assert.Contains("TextField \"Learn to fly\"", run.Show());
        Assert.NotEqual(QuestProgress.Active, Pip_QuestController.Instance.ActiveQuest.progress);

        // The hint to fly right waits for it.
        Assert.Contains("Text \"Hold right to fly right\"", run.Show());
        run.Do("key RightArrow down", "frames 30");
        Assert.Contains("Text \"Completed!\"", run.Show());

        // At the turn time stands still until the character faces left.
        Until(run, () => Time.timeScale == 0f);
        Assert.Contains("Text \"Hold left to turn around\"", run.Show());
        Assert.Contains("Text \"Touch left of Pip to turn\"", run.Show());
        run.Do("frames 30");
        Assert.Equal(0f, Time.timeScale);
        run.Do("key RightArrow up", "key LeftArrow down", "frames 20");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(Vector2.left, Character.CharacterDirection);

        // On the way back the dash stops time until it is made.
        Until(run, () => Time.timeScale == 0f);
        Assert.Contains("Text \"Press shift to dash\"", run.Show());
        Assert.Contains("Text \"Swipe to dash\"", run.Show());
        run.Do("key LeftShift down", "frames 1", "key LeftShift up", "frames 5");
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("Orb_Dash\n    Graphic\n    Text \"Completed!\"", run.Show().Replace("\r", ""));

        // Past the wall the lightning strikes and the first level follows with its pickup quest.
        Until(run, () => Character.flightState == FlightControlled.Flight_States.DisabledKeepVelocity, 900);
        Assert.True(Character.transform.position.x < -19f);
        run.Do("key LeftArrow up", "frames 330");
        string screen = run.Show();
        Assert.Contains("scene LVL_Forest", screen);
        Assert.DoesNotContain("scene LVL_Introduction", screen);
        Assert.DoesNotContain("StageClearPanel", screen);
        Assert.Equal(QuestType.Pickup, Pip_QuestController.Instance.activeQuestType);
        Assert.Equal(1, SaveLoad.LoadLevelData(0, 0).LevelFinished);
        Assert.True(ES2.Exists(SaveLoad.GetPath() + "?tag=FirstTimeRun"), "saved " + Character.flightState);
        Assert.Empty(PlayerLoop.Errors);

        GameRun next = run.Restart();
        next.Do("frames 60");
        Assert.Equal("CharacterSelect", next.Scene);
        Assert.DoesNotContain("scene LVL_", next.Show());
        Assert.True(Globals.GameGlobals._MainMenuObject.activeSelf);
        Assert.Equal(6, SaveLoad.GetTutorialSteps());
    }
}
