using System;

/// <summary>
/// The player's save: every value lives under its own tag in one Easy Save file.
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

    public static bool IsFirstRun()
    {
        FirstTimeRun = !ES2.Exists(Tag("FirstRun"));
        if (FirstTimeRun) Write(false, "FirstRun");
        return FirstTimeRun;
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
}
