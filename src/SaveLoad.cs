using System;
using System.Collections.Generic;

/// <summary>
/// The player's save: every value lives under its own tag in one Easy Save file, and is written
/// as soon as it changes.
/// </summary>
public static class SaveLoad
{
    /// <summary>True when the game found no save at start, so this is the first run.</summary>
    public static bool FirstTimeRun;
    /// <summary>While set, nothing is written (after RemoveSave, until the game starts over).</summary>
    public static bool ignoreSave;
    /// <summary>Whether the game uses lives (energy) at all.</summary>
    public static bool UseEnergy = true;

    /// <summary>Lives left and the moment the oldest missing one began to recharge, as last saved; -1 when never saved.</summary>
    public static int Energy = -1;
    public static DateTime EnergyTime = DateTime.Now;

    public static int SoftCurrency;
    public static int HardCurrency;

    /// <summary>The save of the level being played, with the last run's results; none before the first.</summary>
    public static LevelData_Save data_level;

    /// <summary>Ads shown this session, and when.</summary>
    public static int AD_Count;
    public static List<float> AD_watchMoment = new List<float>();

    public static string GetPath()
    {
        return "savegame.txt";
    }

    static string Tag(string tag)
    {
        return GetPath() + "?tag=" + tag;
    }

    static void Write<T>(T value, string tag)
    {
        if (!ignoreSave) ES2.Save(value, Tag(tag));
    }

    static T Read<T>(string tag, T defaultValue)
    {
        return ES2.Exists(Tag(tag)) ? ES2.Load<T>(Tag(tag)) : defaultValue;
    }

    /// <summary>The first run lasts until FirstLevelEnd saves that the first level is flown.</summary>
    public static bool IsFirstRun()
    {
        FirstTimeRun = Read("FirstTimeRun", true);
        return FirstTimeRun;
    }

    /// <summary>Writes what is not written as it changes: the save of the level in play.</summary>
    public static void Save()
    {
        SaveLevelData(data_level);
    }

    /// <summary>Removes the whole save; what is kept in memory goes back to a new player's.</summary>
    public static void RemoveSave()
    {
        ES2.Delete(GetPath());
        Energy = -1;
        EnergyTime = DateTime.Now;
        SoftCurrency = 0;
        HardCurrency = 0;
        data_level = null;
    }

    public static int GetTutorialSteps()
    {
        return Read("TutorialStep", 0);
    }

    public static void SaveTutorialStep(int step)
    {
        Write(step, "TutorialStep");
    }

    public static void LoadEnergy()
    {
        Energy = Read("Energy", -1);
        EnergyTime = new DateTime(Read("EnergyTime", DateTime.Now.Ticks));
    }

    public static void SaveEnergy(int energy, DateTime since)
    {
        Energy = energy;
        EnergyTime = since;
        Write(energy, "Energy");
        Write(since.Ticks, "EnergyTime");
    }

    public static void LoadCurrency()
    {
        SoftCurrency = Read("SoftCurrency", 0);
        HardCurrency = Read("HardCurrency", 0);
    }

    public static void SaveCurrency(int soft, int hard)
    {
        SoftCurrency = soft;
        HardCurrency = hard;
        Write(soft, "SoftCurrency");
        Write(hard, "HardCurrency");
    }

    /// <summary>Adds bought soft currency to the save at once, before the purse shows it.</summary>
    public static void SaveAddedSoftCurrency(int amount)
    {
        SaveCurrency(Read("SoftCurrency", 0) + amount, HardCurrency);
    }

    /// <summary>A level's save, found by its level number, which is unique over all areas.</summary>
    public static LevelData_Save LoadLevelData(int area, int level)
    {
        LevelData_Save data = Read<LevelData_Save>("Level_" + level, null);
        if (data == null)
        {
            data = new LevelData_Save();
            data.Area = area;
            data.Level = level;
        }
        return data;
    }

    /// <summary>Saves a level; a finished level unlocks the one after it.</summary>
    public static void SaveLevelData(LevelData_Save data)
    {
        if (data == null) return;
        Write(data, "Level_" + data.Level);
        if (data.LevelFinished > 0 && LoadNewUnlockedLevels() <= data.Level)
        {
            Write(data.Level + 1, "NewUnlockedLevel");
        }
    }

    public static float GetBestTime(int level)
    {
        return LoadLevelData(0, level).LevelTime;
    }

    /// <summary>The highest level the player may play: the one after the last finished.</summary>
    public static int LoadNewUnlockedLevels()
    {
        return Read("NewUnlockedLevel", 0);
    }

    /// <summary>The highest level the level map has already shown as unlocked.</summary>
    public static int LoadUnlockedLevels()
    {
        return Read("UnlockedLevel", 0);
    }

    public static void SaveLevelProgress(int level)
    {
        Write(level, "UnlockedLevel");
    }

    public static LastPlayedLevel LoadLastPlayedData()
    {
        return Read("LastPlayedLevel", new LastPlayedLevel());
    }

    public static void SaveLastPlayedData(LastPlayedLevel data)
    {
        Write(data, "LastPlayedLevel");
    }

    public static void LoadPushNotifications()
    {
        PersistantData.UsePushNotifications = Read("PushNotifications", true);
    }

    public static void SavePushNotifications()
    {
        Write(PersistantData.UsePushNotifications, "PushNotifications");
    }
}
