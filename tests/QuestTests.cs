using System;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;
using LevelScene = Player.Scenes.LevelScene;

/// <summary>
/// Job 8: the quest a level hands out. The robot of the level wakes with it, the quest controller
/// shows the items of the quest being played, and the run ends when the quest is done, with the
/// quest's score as the level's stars and the robot's quest line saved.
/// </summary>
public class QuestTests
{
    static GameManager Game { get { return GameManager.gameManager; } }
    static FlightControlled Character { get { return GameManager.gameManager.localCharacter; } }
    static Pip_QuestController Quests { get { return Pip_QuestController.Instance; } }
    static PipQuest Quest { get { return Pip_QuestController.Instance.ActiveQuest; } }

    static GameRun Returning()
    {
        GameRun first = new GameRun();
        first.Do("frames 60");
        GameRun run = first.Restart();
        run.Do("frames 60");
        return run;
    }

    /// <summary>Starts a level with a quest the way the level map does and waits for the landing.</summary>
    static void Play(GameRun run, int level, QuestType type)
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
    static void FlyTo(GameRun run, Vector3 target, Func<bool> done = null, int steps = 400)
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

    static void Collect(GameRun run, string name)
    {
        Pip_QuestItem item = Item<Pip_QuestItem>(name);
        FlyTo(run, item.transform.position, () => item._isCollected);
    }

    [Fact]
    public void APickupQuestFromTheMapIsCarriedToTheRobotAndEndsTheLevelWithItsStars()
    {
        using GameRun first = new GameRun();
        first.Do("frames 60");
        SaveLoad.SaveLastPlayedData(new LastPlayedLevel { SceneName = "LVL_Introduction", QType = QuestType.Tutorial, StarsReached = 3 });
        GameRun run = first.Restart();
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
        Assert.Equal(1, Game.QuestsFinished);
        Assert.Equal(GameManager.GameStates.GameEnd, Game.getGameState);
        Assert.Equal(counter._deliveredColor, counter._ScoreMarkers[2].color);
        Assert.Equal(5, Quests.GetStarScore());
        run.Do("frames 150");
        Assert.Contains("Header \"Stage Clear\"", run.Show());
        Assert.Equal(5, SaveLoad.LoadLevelData(0, 1).Q_Pickup_Score);
        Assert.Equal(QuestType.Pickup, SaveLoad.LoadLastPlayedData().QType);
    }
}
