using Xunit;

public class BootTests
{
    [Fact]
    public void NewPlayerGetsTheIntroAfterTheLoadersMinimumTime()
    {
        using GameRun run = new GameRun();
        run.Do("frames 20");
        Assert.Equal("Boot", run.Scene);
        run.Do("frames 40");
        Assert.Equal("IntroCinematic", run.Scene);
    }

    [Fact]
    public void ReturningPlayerGoesToCharacterSelect()
    {
        using GameRun first = new GameRun();
        first.Do("frames 60");
        GameRun second = first.RestartReturning();
        second.Do("frames 60");
        Assert.Equal("CharacterSelect", second.Scene);
    }

    [Fact]
    public void APlayerWhoLeftBeforeTheFirstLevelEndsGetsTheIntroAgain()
    {
        using GameRun first = new GameRun();
        first.Do("frames 60");
        GameRun second = first.Restart();
        second.Do("frames 60");
        Assert.Equal("IntroCinematic", second.Scene);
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
