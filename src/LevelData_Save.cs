/*
 * Holds a level's saved progress as plain data: unlock state, time, pickups, secrets, counts of
 * starts, quits, finishes and continues, and quest scores. LastPlayedLevel holds the star results
 * of the level last played.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class LevelData_Save
{
    public bool IsUnlocked;
    public float LevelTime;
    public int LevelPickups;
    public int SecretsFound;

    public int LevelStart = 0;
    public int LevelQuit = 0;
    public int LevelFinished = 0;
    public int LevelContinue = 0;

    public int Area;
    public int Level;

    /// <summary>
    /// A score of -1 means the quest has no score yet; the constructor sets this again together
    /// with the other defaults.
    /// </summary>
    public int Q_Pickup_Score = -1;
    public int Q_Time_Score = -1;
    public int Q_Puzzle_Score = -1;

    /// <summary>
    /// The last run's results, kept while the level is played and not written to the save.
    /// </summary>
    public QuestType QuestType = QuestType.None;
    public int StarScore;
    public float Score;
    public float QuestDuration;
    public DeathType deathType = DeathType.None;

    public LevelData_Save()
    {
        this.IsUnlocked = false;
        this.LevelTime = 0.0f;
        this.LevelPickups = 0;
        this.SecretsFound = 0;

        this.LevelStart = 0;
        this.LevelQuit = 0;
        this.LevelFinished = 0;
        this.LevelContinue = 0;

        Area = 0;
        Level = 0;

        Q_Pickup_Score = -1;
        Q_Time_Score = -1;
        Q_Puzzle_Score = -1;
    }
}

/// <summary>
/// StarsReached and OldStars store new and previous star counts side by side, and Claimed is a flag
/// next to them.
/// </summary>
public class LastPlayedLevel
{
    public string SceneName = string.Empty;
    public int StarsReached;
    public int OldStars;
    public bool Claimed;
    public QuestType QType = QuestType.Pickup;
}
