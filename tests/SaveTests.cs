/*
 * Checks that saved progress outlasts a restart of the game, and how resetting the game removes
 * it. Each test starts a GameRun, sometimes seeding data through the callback given to Returning.
 * It then acts through the run's click and frame commands and reads results back through SaveLoad
 * or the shown UI. Restart reopens the game, so only what reached the save is seen afterwards. The
 * record round trip saves with ES2, loads after a restart and compares the two objects with
 * AssertSameFields, recursing into nested records.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Save and load: what one run saves is there in the next; ResetGame starts over.</summary>
public class SaveTests
{
    [Fact]
    public void TheTutorialStepAndCurrenciesComeBackAfterARestart()
    {
        using GameRun run = GameRun.Returning(() => SaveLoad.SaveTutorialStep(4));
        // These amounts are only added in the running game; the checks after the restart show they
        // were written to the save and not just held in memory.
        Globals.GameGlobals.softCurrency.AddSoftCurrency(250);
        Globals.GameGlobals.softCurrency.AddHardCurrency(3);

        // The 100 frames let the restarted game reach the CharacterSelect menu before the
        // save-backed values are read.
        run.Restart();
        run.Do("frames 100");
        Assert.Equal("CharacterSelect", run.Scene);
        Assert.Equal(4, SaveLoad.GetTutorialSteps());
        Assert.Contains("SoftCurrency \"250\"", run.Show());
        Assert.Contains("HardCurrency \"3\"", run.Show());
    }

    [Fact]
    public void ResetGameRemovesTheSaveWritesNothingMoreAndStartsTheTutorial()
    {
        using GameRun run = GameRun.Returning(() => SaveLoad.SaveTutorialStep(6));
        Globals.GameGlobals.softCurrency.AddSoftCurrency(40);
        // The save file sits under the run's data path at SaveLoad's relative path. It must exist
        // before the reset, or its absence afterwards would prove nothing.
        string save = Path.Combine(run.DataPath, SaveLoad.GetPath());
        Assert.True(File.Exists(save));

        // Reset sits behind Settings and a question: ResetButton only asks, and ResetYes is what
        // removes the file.
        run.Do("click ui_Settings", "frames 40", "click ResetButton", "frames 40", "click ResetYes", "frames 10");
        Assert.False(File.Exists(save));
        // A currency change after the reset must not recreate the file, since such changes are
        // normally written to the save.
        Globals.GameGlobals.softCurrency.AddSoftCurrency(5);
        Assert.False(File.Exists(save));
        run.Do("frames 60");
        Assert.Equal("IntroCinematic", run.Scene);
        Assert.True(PersistantData.isFirstPlay);
        Assert.Equal(0, PersistantData.LevelToPlay);

        // After another restart the game still lands on the intro with tutorial step 0, because
        // nothing was written after the reset.
        run.Restart();
        run.Do("frames 60");
        Assert.Equal("IntroCinematic", run.Scene);
        Assert.Equal(0, SaveLoad.GetTutorialSteps());
    }

    [Fact]
    public void ResetGameIsAskedFirstAndNoLeavesTheSaveAlone()
    {
        using GameRun run = GameRun.Returning(() => SaveLoad.SaveTutorialStep(6));
        run.Do("click ui_Settings", "frames 40");
        Assert.DoesNotContain("ResetYes", run.Show());
        run.Do("click ResetButton", "frames 40");
        Assert.Contains("ResetQuestion \"Start over? Your progress will be lost.\"", run.Show());
        // Choosing No only closes the question; the tutorial step stays at 6 and the menu
        // continues to CharacterSelect.
        run.Do("click ResetNo", "frames 40");
        Assert.DoesNotContain("ResetYes", run.Show());
        run.Do("frames 60");
        Assert.Equal("CharacterSelect", run.Scene);
        Assert.Equal(6, SaveLoad.GetTutorialSteps());
    }

    /// <summary>
    /// The rows trace as follows. (0,1,1,2): only level 1 is saved, finished once, so 2 levels are
    /// unlocked. (0,1,0,0): level 1 is saved but not finished, so 0 are unlocked. (3,1,1,3): level
    /// 2 is finished first, so finishing level 1 leaves the answer at 3 rather than lowering it to
    /// 2.
    /// </summary>
    [Theory]
    [InlineData(0, 1, 1, 2)]
    [InlineData(0, 1, 0, 0)]
    [InlineData(3, 1, 1, 3)]
    public void AFinishedLevelUnlocksTheOneAfterItUnlessAFurtherOneIs(int unlocked, int level, int finished, int expected)
    {
        using GameRun run = GameRun.Returning();
        // Marking level unlocked-1 as finished makes `unlocked` the count already reached before
        // the row's own record is saved.
        if (unlocked > 0) SaveLoad.SaveLevelData(new LevelData_Save { Level = unlocked - 1, LevelFinished = 1 });
        SaveLoad.SaveLevelData(new LevelData_Save { Level = level, LevelFinished = finished });
        Assert.Equal(expected, SaveLoad.LoadNewUnlockedLevels());
    }

    /// <summary>
    /// Each record has every field set away from its default, including nested records, so a field
    /// that is not written or read back shows up as a mismatch.
    /// </summary>
    public static IEnumerable<object[]> Records()
    {
        yield return new object[] { new LevelData_Save { IsUnlocked = true, LevelTime = 31.25f, LevelPickups = 7, SecretsFound = 2, LevelStart = 9, LevelQuit = 3, LevelFinished = 5, LevelContinue = 1, Area = 1, Level = 3, Q_Pickup_Score = 3, Q_Time_Score = 2, Q_Puzzle_Score = 1 } };
        yield return new object[] { new LastPlayedLevel { SceneName = "LVL_Caves", StarsReached = 3, OldStars = 1, Claimed = true, QType = QuestType.Puzzle } };
        yield return new object[] { new FlightData { FlightID = 1, PipID = 2, DistanceTravelled = 3.5f, Duration = 4.5f, HeightReached = 5.5f, ObjectsHit = 6, LevelPickups = 7, PotteryBroken = 8, SaltosMade = 9, Finished = 10, SecretsFound = 11, ChainCompleted = 12 } };
        yield return new object[] { new QuestCatalogSave { LastFinishedQuest = 4, TimeFinished = new DateTime(2024, 5, 6, 7, 8, 9) } };
        yield return new object[] { new PipData
        {
            name = "Bolt", pipID = 1, level = 3, state = PipData.PipState.Occupied, Unselectable = true, layoutNr = 2,
            pipTownData = new PipTownData { favoriteColor = new Color(0.1f, 0.2f, 0.3f, 1f) },
            pipRunnerData = new PipRunnerData { ObjectiveA_Finished = true, ObjectiveC_Finished = true },
            lastPosition = new Vector3(1f, 2f, 3f), skinName = "bolt_gold", totalHappiness = 0.5f, totalEnergy = 0.75f,
        } };
    }

    /// <summary>Each record's serializer (registered by ES2Init) gives back every field it wrote.</summary>
    [Theory]
    [MemberData(nameof(Records))]
    public void EverySavedRecordComesBackFieldForField(object record)
    {
        using GameRun first = new GameRun();
        first.Do("frames 2");
        // The tag stores each record type under its own name in the one save file.
        string path = SaveLoad.GetPath() + "?tag=" + record.GetType().Name;
        // ES2.Save is generic, and the record arrives typed as object, so reflection closes the
        // method over the record's runtime type; Load does the same below.
        typeof(ES2).GetMethod("Save").MakeGenericMethod(record.GetType()).Invoke(null, new[] { record, path });
        GameRun run = first.Restart();
        run.Do("frames 2");
        object loaded = typeof(ES2).GetMethod("Load").MakeGenericMethod(record.GetType()).Invoke(null, new object[] { path });
        AssertSameFields(record, loaded);
    }

    /// <summary>
    /// Public instance fields are compared one by one. A field whose type is a class from the
    /// game's own assembly is compared recursively; any other field uses object.Equals. The failure
    /// message names the type, the field and both values.
    /// </summary>
    static void AssertSameFields(object expected, object actual)
    {
        foreach (FieldInfo f in expected.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            object e = f.GetValue(expected), a = f.GetValue(actual);
            if (f.FieldType.IsClass && f.FieldType.Assembly == typeof(SaveLoad).Assembly) AssertSameFields(e, a);
            else Assert.True(Equals(e, a), expected.GetType().Name + "." + f.Name + ": " + e + " saved, " + a + " loaded");
        }
    }
}
