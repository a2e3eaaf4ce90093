/*
 * Each test drives a GameRun with text commands such as "frames N" and then checks the name of the
 * loaded scene or the text that Show returns. The cases cover a new player who reaches the intro
 * only after the boot scene has waited, a second StartGame call during that wait, a restart whose
 * scene depends on whether the first level was flown, and SceneLoader stopping on the Loader
 * scene, which shows the level header, before it reaches the target scene.
 */
using Xunit;

public class BootTests
{
    [Fact]
    public void NewPlayerGetsTheIntroAfterTheLoadersMinimumTime()
    {
        using GameRun run = new GameRun();
        // After 20 frames the boot scene is still up, and after 60 frames in total the intro has
        // loaded.
        run.Do("frames 20");
        Assert.Equal("Boot", run.Scene);
        run.Do("frames 40");
        Assert.Equal("IntroCinematic", run.Scene);
    }

    [Fact]
    public void AStartAskedAgainWhileTheLoaderWaitsStillLoadsTheScene()
    {
        using GameRun run = new GameRun();
        run.Do("frames 10");
        GameRun.Find<MainMenu>().StartGame();
        run.Do("frames 60");
        Assert.Equal("IntroCinematic", run.Scene);
    }

    /// <summary>A player who has flown the first level goes to the menu; one who left before goes to the intro again.</summary>
    [Theory]
    [InlineData(true, "CharacterSelect")]
    [InlineData(false, "IntroCinematic")]
    public void ASecondStartGoesOnFromWhereThePlayerGot(bool flewTheFirstLevel, string scene)
    {
        using GameRun first = new GameRun();
        first.Do("frames 60");
        // RestartReturning stands for a player who has flown the first level, and Restart for one
        // who left before that, which gives the two expected scenes in the InlineData.
        GameRun second = flewTheFirstLevel ? first.RestartReturning() : first.Restart();
        second.Do("frames 60");
        Assert.Equal(scene, second.Scene);
    }

    [Fact]
    public void SceneLoaderGoesThroughTheLoaderSceneWithItsHeader()
    {
        using GameRun run = new GameRun();
        run.Do("frames 60");
        SceneLoader.Instance.LoadNewScene("CharacterSelect", "Level 1", "The forest");
        run.Do("frames 40");
        Assert.Equal("Loader", run.Scene);
        Assert.Contains("LevelHeader \"Level 1\"", run.Show());
        run.Do("frames 40");
        Assert.Equal("CharacterSelect", run.Scene);
    }
}
