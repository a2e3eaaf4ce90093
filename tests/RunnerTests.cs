using System.Collections.Generic;
using System.Linq;
using Player.Scenes;
using UnityEngine;
using Xunit;

/// <summary>
/// The endless runner. The runner version's map asks before it flies into "Runner", where
/// the character waits and flies at the first touch while the ObjectPool lays its stages' pieces
/// end to end ahead of it, by their drop rates; home goes back to the menu.
/// </summary>
public class RunnerTests
{
    static GameManager Game { get { return GameManager.gameManager; } }
    static FlightControlled Character { get { return GameManager.gameManager.localCharacter; } }

    static GameRun ToRunner()
    {
        GameRun run = LevelMapTests.ToRunnerMap(LevelMapTests.NewSave(), 0);
        run.Do("click MapEndless", "frames 30", "click ModalYes", "frames 200");
        Assert.Equal("Runner", run.Scene);
        return run;
    }

    /// <summary>The laid pieces from left to right.</summary>
    static List<PoolObject> Laid(ObjectPool pool)
    {
        return pool.GetComponentsInChildren<PoolObject>().OrderBy(p => p.transform.position.x).ToList();
    }

    /// <summary>Each piece starts where the one before it ends, on the pool's ground line.</summary>
    static void AssertEndToEnd(List<PoolObject> laid, float y)
    {
        for (int i = 1; i < laid.Count; i++)
        {
            PoolObject a = laid[i - 1], b = laid[i];
            Assert.Equal(a.transform.position.x + a.Width / 2 + b.Width / 2, b.transform.position.x, 3);
            Assert.Equal(y, b.transform.position.y);
        }
    }

    static string Stage(PoolObject piece) { return piece.name.Split('_')[0]; }

    [Fact]
    public void TheMapFliesIntoTheEndlessLandsWherePiecesAreLaidAheadStageByStageAndHomeGoesBack()
    {
        using GameRun run = LevelMapTests.ToRunnerMap(LevelMapTests.NewSave(), 0);
        run.Do("click MapEndless", "frames 30");
        string asked = run.Show();
        Assert.Contains("ModalQuestion \"Fly in the Endless lands?\"", asked);
        Assert.Contains("ModalYesText \"Fly!\"", asked);
        Assert.Contains("ModalNoText \"Back\"", asked);
        Assert.DoesNotContain("ModalPanel (moved", asked);
        run.Do("click ModalNo", "frames 200");
        Assert.Equal("Runner_levels", run.Scene);
        Assert.Contains("ModalPanel (moved 0,-2000)", run.Show());

        PersistantData.selectedPipID = 1;
        PersistantData.selectedPipSkinID = 1;
        run.Do("click MapEndless", "frames 30", "click ModalYes", "frames 200");
        Assert.Equal("Runner", run.Scene);
        Assert.Equal(GameManager.GameStates.Ready, Game.getGameState);
        Assert.Equal(RunnerScene.StartPosition, Character.transform.position);
        Assert.Equal("Bolt", Character.characterInfo.name);
        ObjectPool pool = GameRun.Find<ObjectPool>();
        List<PoolObject> laid = Laid(pool);
        Assert.Equal(4, laid.Count);
        Assert.Equal(0f, laid[0].transform.position.x);
        Assert.All(laid, p => Assert.Equal("Meadow", Stage(p)));
        AssertEndToEnd(laid, RunnerScene.GroundOffset.y);

        // The first touch flies at once, with no take-off from a balloon.
        run.Do("key RightArrow down", "frames 2");
        Assert.Equal(GameManager.GameStates.Flight, Game.getGameState);
        Assert.Equal(FlightControlled.Flight_States.flight, Character.flightState);
        run.Do("frames 298");
        float x = Character.transform.position.x;
        Assert.InRange(x, 40f, 120f);
        Assert.InRange(Game.DistanceReached, x - 1f, x);

        // The pieces left behind went back to the pool; the stage changed past its end distance.
        laid = Laid(pool);
        Assert.Equal(4, laid.Count);
        AssertEndToEnd(laid, RunnerScene.GroundOffset.y);
        Assert.True(laid[0].transform.position.x > 20f);
        Assert.True(laid.Last().transform.position.x > x);
        Assert.Contains(laid, p => Stage(p) == "Forest");
        Assert.True(pool.GetComponentsInChildren<PoolObject>(true).Count(p => Stage(p) == "Meadow") < 4);

        run.Do("key RightArrow up", "frames 360");
        Assert.Equal(-4.5f, Character.transform.position.y, 1);
        run.Do("click PauseButton", "frames 10", "click PauseHomeButton", "frames 200");
        Assert.Equal("CharacterSelect", run.Scene);
        Assert.Empty(PlayerLoop.Errors);
    }

    static int StageIndex(PoolObject piece)
    {
        return System.Array.FindIndex(RunnerScene.Stages, st => st.Name == Stage(piece));
    }

    [Fact]
    public void EachStageEndsAtItsDistanceTheLastGoesOnAndLeftPiecesAreReused()
    {
        using GameRun run = ToRunner();
        ObjectPool pool = GameRun.Find<ObjectPool>();
        int last = RunnerScene.Stages.Length - 1;
        HashSet<PoolObject> lastStage = new HashSet<PoolObject>();
        for (float x = 10f; x <= 400f; x += 10f)
        {
            Character.transform.position = new Vector3(x, -4f, 0f);
            run.Do("frames 20");
            List<PoolObject> laid = Laid(pool);
            Assert.Equal(4, laid.Count);
            AssertEndToEnd(laid, RunnerScene.GroundOffset.y);
            lastStage.UnionWith(laid.Where(p => StageIndex(p) == last));
            float left = Camera.main.ViewportToWorldPoint(Vector3.zero).x, right = Camera.main.ViewportToWorldPoint(Vector3.one).x;
            Assert.True(laid[0].transform.position.x - laid[0].Width / 2 < left && laid[3].transform.position.x + laid[3].Width / 2 > right);
            for (int i = 1; i < laid.Count; i++)
            {
                int stage = StageIndex(laid[i - 1]);
                bool past = stage < last && laid[i - 1].transform.position.x > RunnerScene.Stages[stage].End;
                Assert.Equal(past ? stage + 1 : stage, StageIndex(laid[i]));
            }
        }
        Assert.All(Laid(pool), p => Assert.Equal(last, StageIndex(p)));
        // The pieces that went back are laid again: a handful of them, not a new one per piece laid.
        Assert.InRange(lastStage.Count, 4, 8);
        Assert.Empty(PlayerLoop.Errors);
    }

    /// <summary>A pool of its own in the running game, laying from (1000, -50), one frame on.</summary>
    static ObjectPool NewPool(GameRun run, bool useTypes, params LevelAssets[] levels)
    {
        run.Do("frames 10");
        GameObject holder = new GameObject("TestPool");
        holder.SetActive(false);
        ObjectPool pool = holder.AddComponent<ObjectPool>();
        pool.UseTypes = useTypes;
        pool.StartingOffset = new Vector2(1000f, -50f);
        pool.Levels = new List<LevelAssets>(levels);
        holder.SetActive(true);
        run.Do("frames 1");
        return pool;
    }

    /// <summary>
    /// Past the pieces made first, a stage's pieces are drawn by their drop rates, counted afresh
    /// for each stage: a pool of 100 narrow pieces that changes stage halfway.
    /// </summary>
    [Fact]
    public void PiecesBeyondTheFirstAreDrawnByEachStagesDropRates()
    {
        using GameRun run = new GameRun();
        ObjectPool pool = NewPool(run, false,
            new LevelAssets { Name = "A", levelEnd_Distance = 1049.5f, InitialAmount = 2, AmountOnScreen = 100,
                LevelObjects = new List<PoolObject> { RunnerScene.Piece("Rare", 1f, 1), RunnerScene.Piece("Common", 1f, 30) } },
            new LevelAssets { Name = "B", InitialAmount = 2,
                LevelObjects = new List<PoolObject> { RunnerScene.Piece("Rare2", 1f, 1), RunnerScene.Piece("Common2", 1f, 9) } });

        List<PoolObject> laid = Laid(pool);
        Assert.Equal(100, laid.Count);
        AssertEndToEnd(laid, -50f);
        Assert.Equal(51, laid.Count(p => p.ActiveLevel == 0));
        Assert.True(laid.Count(p => p.name == "Common") > laid.Count(p => p.name == "Rare") * 3);
        Assert.True(laid.Count(p => p.name == "Common2") > laid.Count(p => p.name == "Rare2"));
    }

    /// <summary>A pool that picks its pieces by type makes a new piece when it has none left.</summary>
    [Fact]
    public void APoolWithTypesMakesANewPieceWhenItRunsDry()
    {
        using GameRun run = new GameRun();
        ObjectPool pool = NewPool(run, true,
            new LevelAssets { Name = "A", InitialAmount = 1, AmountOnScreen = 3,
                LevelObjects = new List<PoolObject> { RunnerScene.Piece("Calm", 1f, 1) } });

        Assert.Equal(new[] { 1000f, 1001f, 1002f }, Laid(pool).Select(p => p.transform.position.x));
        Assert.Empty(PlayerLoop.Errors);
    }
}
