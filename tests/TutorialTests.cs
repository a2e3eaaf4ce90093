using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using Xunit;
using Scene = Player.Scenes.LevelScene;

/// <summary>
/// A new player gets the intro's pages, then the tutorial level, also after a restart:
/// Eddy holds the character while he talks, the hints wait for their moves, the prompts stop time
/// until the move is made, and the lightning sends the player on to the first level, where Eddy
/// mends the balloon that takes the character home; the next start goes to the menu.
/// </summary>
public class TutorialTests
{
    static FlightControlled Character { get { return GameManager.gameManager.localCharacter; } }
    static UI_Dialog Dialog { get { return GameManager.gameManager.gameUI.ui_dialog; } }

    /// <summary>A new player past the intro, in the tutorial level and ready to fly.</summary>
    static GameRun Tutorial()
    {
        GameRun run = new GameRun();
        run.Do("frames 60", "click PlayButton", "frames 200");
        return run;
    }

    static string Hint(string name) { return GameObject.Find(name).GetComponentInChildren<TMPro.TMP_Text>().text; }

    static void Until(GameRun run, System.Func<bool> done, int frames = 600)
    {
        for (int i = 0; i < frames && !done(); i++) run.Do("frames 1");
        Assert.True(done());
    }

    [Fact]
    public void ANewPlayerGetsTheIntroAndTheTutorialAndGoesOnToTheFirstLevelWithTheStepsSaved()
    {
        using GameRun first = new GameRun();
        first.Do("frames 60");
        Assert.Contains("Story \"" + Player.Scenes.IntroScene.Pages[0] + "\"", first.Show());
        first.Do("click NextButton");
        Assert.Contains("Story \"" + Player.Scenes.IntroScene.Pages[1] + "\"", first.Show());
        first.Do("click NextButton", "click NextButton");
        Assert.Contains("Story \"" + Player.Scenes.IntroScene.Pages[2] + "\"", first.Show());
        first.Do("click PlayButton", "frames 200");
        Assert.Contains("scene LVL_Introduction", first.Show());

        // Quit in the tutorial: the next start goes back into it, not to the intro.
        using GameRun run = first.Restart();
        run.Do("frames 200");
        Assert.Contains("scene LVL_Introduction", run.Show());
        Assert.DoesNotContain("scene IntroCinematic", run.Show());
        Assert.Equal(GameManager.GameStates.Ready, GameManager.gameManager.getGameState);

        // Eddy holds the character at his point, talks and shakes the camera.
        run.Do("key LeftArrow down", "frames 40", "key LeftArrow up", "frames 80");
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
        Assert.Equal("Learn to fly", GameManager.gameManager.gameUI.ui_questInformation.TextField.text);
        Assert.Equal(QuestProgress.Active, Pip_QuestController.Instance.ActiveQuest.progress);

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
        Assert.False(GameObject.Find("Trigger_SwitchDirection").GetComponent<Collider2D>().enabled);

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
        run.Do("key LeftArrow up", "frames 30");
        Assert.Equal(FlightControlled.Flight_States.flightFinished, Character.flightState);
        run.Do("frames 300");
        string screen = run.Show();
        Assert.Contains("scene LVL_Forest", screen);
        Assert.DoesNotContain("scene LVL_Introduction", screen);
        Assert.DoesNotContain("StageClearPanel", screen);
        Assert.Equal(QuestType.Pickup, Pip_QuestController.Instance.activeQuestType);
        Assert.Equal(1, SaveLoad.LoadLevelData(0, 0).LevelFinished);

        // There Eddy waits by the broken balloon and talks; past the wall he mends it, and it takes
        // the character home.
        Balloon balloon = GameManager.gameManager.spawnPoint.balloon;
        Assert.True(balloon._BrokenBalloon.activeSelf);
        run.Do("key LeftArrow down");
        Until(run, Dialog.DialogIsActive);
        run.Do("key LeftArrow up");
        Assert.Equal(Scene.ForestEddyText[0], Dialog.TextField.text);
        Until(run, () => Character.flightState == FlightControlled.Flight_States.wait, 900);
        Character.transform.position = GameObject.Find("ExitTrigger").transform.position;
        Until(run, () => Dialog.TextField.text == Scene.ForestEddyEndText[0]);
        Until(run, () => !balloon._BrokenBalloon.activeSelf, 900);
        Until(run, () => Globals.GameGlobals._MainMenuObject.activeSelf, 900);
        Assert.DoesNotContain("scene LVL_", run.Show());
        // The tutorial's time goes to its leaderboard before the menu has tried to sign in.
        Assert.Equal(new[] { "Please connect!" }, PlayerLoop.Errors);

        GameRun next = run.Restart();
        next.Do("frames 60");
        Assert.Equal("CharacterSelect", next.Scene);
        Assert.DoesNotContain("scene LVL_", next.Show());
        Assert.True(Globals.GameGlobals._MainMenuObject.activeSelf);
        Assert.Equal(5, SaveLoad.GetTutorialSteps());
    }

    /// <summary>
    /// Eddy's pages hold the character; a tap ends a page once it has shown for a second. At the
    /// end he hands out the robot's quest.
    /// </summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void EddysPagesHoldTheCharacterUntilTheLastAndATapAfterASecondEndsEach(bool tap)
    {
        using GameRun run = Tutorial();
        run.Do("key LeftArrow down", "frames 40", "key LeftArrow up");
        Until(run, Dialog.DialogIsActive);
        if (tap) run.Do("key Space down");
        ProCamera2DShake shake = Camera.main.GetComponent<ProCamera2DShake>();

        run.Do("frames 100");
        Assert.Equal(Scene.EddyText[0], Dialog.TextField.text);
        Assert.True(shake.IsConstantShaking);
        run.Do("frames 70");
        Assert.Equal(Scene.EddyText[tap ? 1 : 0], Dialog.TextField.text);
        Assert.Equal(!tap, shake.IsConstantShaking);
        run.Do("frames 60");
        Assert.Equal(tap ? FlightControlled.Flight_States.wait : FlightControlled.Flight_States.DisabledAndKinematic, Character.flightState);
        Assert.Equal(Scene.EddyPlayerPoint, Character.transform.position);
        Assert.Equal(tap, GameObject.Find("Orb_MoveRight") != null);
        Assert.Equal(tap, Pip_QuestController.Instance.ActiveQuest.progress == QuestProgress.Active);
    }

    /// <summary>The paper's hints, in the tutorial played from the map: one waits for the paper to
    /// be picked up, the other for it to be given to the robot, which the character reaches with it.</summary>
    [Fact]
    public void ThePapersHintsWaitForItToBeCarriedAndGivenToTheRobot()
    {
        using GameRun run = GameRun.Returning();
        PersistantData.selectedPipID = 0;
        run.Do("click ui_Play", "frames 60", "click ui_Play", "frames 200", "click LVL_Introduction_Tutorial", "frames 60", "click StagePlay", "frames 400");
        run.Do("key RightArrow down", "frames 10", "key RightArrow up");
        Character.transform.position = GameObject.Find("Orb_PickupPaper").transform.position;
        run.Do("frames 30");
        Assert.Equal("Pick up the paper", Hint("Orb_PickupPaper"));
        Character.transform.position = Scene.PickupPositions[0];
        run.Do("frames 3");
        Assert.Equal(1, Character.pickupBackpack.questItems_Stored);
        Assert.Equal("Completed!", Hint("Orb_PickupPaper"));

        Character.transform.position = GameObject.Find("Orb_ReturnPaper").transform.position;
        run.Do("frames 30");
        Assert.Equal("Bring the paper to the robot", Hint("Orb_ReturnPaper"));
        Character.transform.position = Scene.QuestGiverPosition;
        run.Do("frames 20");
        Assert.Equal(0, Character.pickupBackpack.questItems_Stored);
        Assert.Equal("Completed!", Hint("Orb_ReturnPaper"));
    }

    /// <summary>
    /// The robot's hints wait for the robot's quest line: the activation hint for the activation
    /// to be ready to finish, then it brings out the landing hint, which waits for the woken robot
    /// to give its reward. A hint not followed within its time fails, then goes until flown into
    /// again.
    /// </summary>
    [Theory]
    [InlineData("Orb_ActivateRobot", 60)]
    [InlineData("Orb_LandInHand", 60)]
    [InlineData("Orb_ActivateRobot", 620)]
    public void TheRobotsHintsWaitForTheRobot(string name, int wait)
    {
        using GameRun run = Tutorial();
        Pip_QuestGiver robot = Object.FindObjectOfType<Pip_QuestGiver>();
        TutorialOrb land = GameObject.Find("Orb_ActivateRobot").GetComponent<TutorialOrb>().OtherQuestObjectToActivate.GetComponent<TutorialOrb>();
        TutorialOrb orb = name == land.name ? land : GameObject.Find(name).GetComponent<TutorialOrb>();
        orb.gameObject.SetActive(true);
        orb.StartTutOrb();
        run.Do("frames 10");
        Assert.Equal(orb.EnabledText, orb.GetComponentInChildren<TMPro.TMP_Text>().text);
        run.Do("frames " + wait);
        Assert.Equal(wait > 600 ? orb.FailedText : orb.EnabledText, orb.GetComponentInChildren<TMPro.TMP_Text>().text);

        if (orb == land)
        {
            robot.GaveReward = true;
            run.Do("frames 10");
            Assert.Equal(orb.EnabledText, orb.GetComponentInChildren<TMPro.TMP_Text>().text);
            robot.questCatalog.LoadData();
            robot.questCatalog.save.LastFinishedQuest = 0;
        }
        else
        {
            Assert.False(land.gameObject.activeSelf);
            robot.questCatalog.pip_ActivationQuest.SetQuestProgress(QuestProgress.ReadyToFinish);
        }
        run.Do("frames 5");
        if (wait > 600)
        {
            Assert.False(land.gameObject.activeSelf);
            run.Do("frames 300");
            Assert.Null(orb.GetComponentInChildren<TMPro.TMP_Text>());
            return;
        }
        Assert.Equal("Completed!", orb.GetComponentInChildren<TMPro.TMP_Text>().text);
        Assert.True(land.gameObject.activeSelf);
        // The done hint goes once its page has been read and two more seconds have passed.
        run.Do("frames 230");
        Assert.NotNull(orb.GetComponentInChildren<TMPro.TMP_Text>());
        run.Do("frames 30");
        Assert.Null(orb.GetComponentInChildren<TMPro.TMP_Text>());
    }

    /// <summary>
    /// The level root's cinematic: opening brings the chosen bars back and shows the caption's line,
    /// zoomed on its focus; closing collapses both bars, hides the caption and zooms back out to
    /// the character.
    /// </summary>
    [Fact]
    public void TheCinematicOpensWithItsCaptionAndZoomAndClosesBackToTheCharacter()
    {
        using GameRun run = Tutorial();
        Cinematics cinematics = Object.FindObjectOfType<Cinematics>();
        Assert.Equal(1f, cinematics.TopBar.anchorMin.y);
        Assert.Equal(0f, cinematics.BottomBar.anchorMax.y);
        Camera camera = Camera.main;
        float size = camera.orthographicSize;
        Transform eddy = GameObject.Find("Eddy").transform;
        CinematicContentOptions options = new CinematicContentOptions { BottomBar = false, ZoomAmount = 2f, FocusPoint = eddy };
        options.textLines.Add("A storm is coming.");
        options.textLines.Add("Hold on tight!");

        cinematics.SetCinematic(Cinematics.CinematicState.open, options);
        run.Do("frames 60");
        Assert.Equal(0.88f, cinematics.TopBar.anchorMin.y, 3);
        Assert.Equal(0f, cinematics.BottomBar.anchorMax.y);
        Assert.Contains("Caption \"A storm is coming.\"", run.Show());
        Assert.Equal(size + 2f, camera.orthographicSize, 3);
        Assert.Equal(0f, ProCamera2D.Instance.CameraTargets[0].TargetInfluenceH);
        Assert.Contains(ProCamera2D.Instance.CameraTargets, t => t.TargetTransform == eddy);
        cinematics.TextChangeLine(1);
        cinematics.TextChangeLine(5, "Whoa!");
        run.Do("frames 1");
        Assert.Contains("Caption \"Whoa!\"", run.Show());
        cinematics.TextChangeLine(1, "Whoa!");
        run.Do("frames 1");
        Assert.Contains("Caption \"Hold on tight!\"", run.Show());

        cinematics.SetCinematic(Cinematics.CinematicState.close);
        run.Do("frames 60");
        Assert.Equal(1f, cinematics.TopBar.anchorMin.y);
        Assert.DoesNotContain("Caption", run.Show());
        Assert.Equal(size, camera.orthographicSize, 3);
        Assert.Equal(1f, ProCamera2D.Instance.CameraTargets[0].TargetInfluenceH);
        Assert.DoesNotContain(ProCamera2D.Instance.CameraTargets, t => t.TargetTransform == eddy);
        Assert.Same(Character.transform, ProCamera2D.Instance.CameraTargets[0].TargetTransform);

        // Opened again while its bars still slide in, the cinematic carries them on to open.
        cinematics.SetCinematic(Cinematics.CinematicState.open);
        run.Do("frames 10");
        cinematics.SetCinematic(Cinematics.CinematicState.open);
        run.Do("frames 60");
        Assert.Equal(0.88f, cinematics.TopBar.anchorMin.y, 3);
        Assert.Equal(0.12f, cinematics.BottomBar.anchorMax.y, 3);
    }
}
