/*
 * Starts the menu scene as a returning player and drives the town's UI by clicks, key frames and
 * direct calls. InTown loads the town and is shared with TownLifeTests; the other tests check
 * character selection and skins, the soft-currency unlock sheet and its confirm panel, the debug
 * panel's camera lock and cheats, and the day-night clock. Several tests restart on the same save
 * to prove that unlocks and currency persist.
 */
using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using Xunit;

/// <summary>The town in the menu scene, its characters, unlock sheet, debug panel and clock.</summary>
public class TownTests
{
    /// <summary>A returning player's start (again on the save of the run given), up to the frame the town is there.</summary>
    internal static GameRun InTown(GameRun before = null)
    {
        // Without a previous run, this starts fresh as a returning player; with one, it restarts
        // on that run's save.
        GameRun run = before == null ? GameRun.Returning(frames: 0) : before.RestartReturning();
        // Polls for at most 300 frames; if the town never appears, the run is still returned and
        // the caller's Find yields null.
        for (int i = 0; i < 300 && GameRun.Find<CharacterManagerTown>() == null; i++) run.Do("frames 1");
        return run;
    }

    [Fact]
    public void TheTownsPickOfAnotherCharacterStartsItOnItsFirstSkin()
    {
        using GameRun run = InTown();
        CharacterManagerTown town = GameRun.Find<CharacterManagerTown>();
        // Cancels every Invoke the town has scheduled, so only the two SelectCharacter calls below
        // change the saved selection.
        town.CancelInvoke();
        PersistantData.selectedPipID = 1;
        PersistantData.selectedPipSkinID = 1;
        town.SelectCharacter(town.characterList[1]);
        // Selecting the character that is already chosen keeps its skin.
        Assert.Equal(1, PersistantData.selectedPipSkinID);
        town.SelectCharacter(town.characterList[0]);
        // Switching to another character resets the skin to its first, index 0.
        Assert.Equal(0, PersistantData.selectedPipSkinID);
    }

    [Fact]
    public void TownSelectsAnUnlockedCharacterAndUnlocksALockedOneForSoftCurrency()
    {
        using GameRun run = InTown();
        run.Do("frames 150");
        CharacterManagerTown town = GameRun.Find<CharacterManagerTown>();
        Assert.Equal(new[] { "Pip", "Bolt", "Nova" }, town.characterList.Select(c => c.characterInfo.CharacterName));
        Assert.True(town.activeCharacter.isUnlocked);
        Assert.Contains("PipName \"" + town.activeCharacter.characterInfo.CharacterName + "\"", run.Show());
        Assert.Equal(Vector3.zero, GameRun.Find<CharacterInfoPanel>().transform.localPosition);
        // The activate button is not there until a locked character's price tag is opened.
        Assert.DoesNotContain("Btn_ActiveCharacter", run.Show());
        // A town character is picked by a tap on it.
        run.Do("click Model_Bolt(Clone)", "frames 60");
        Assert.Contains("PipName \"Bolt\"", run.Show());
        Assert.Equal(1, PersistantData.selectedPipID);
        run.Do("click Model_Pip(Clone)", "frames 60");
        Assert.Contains("PipName \"Pip\"", run.Show());
        Assert.Equal(0, PersistantData.selectedPipID);

        run.Do("click PriceTag", "frames 60", "click Btn_ActiveCharacter", "frames 60");
        string sheet = run.Show();
        Assert.Contains("PipName \"Nova\"", sheet);
        Assert.Contains("CharacterCosts \"150\"", sheet);
        Assert.Contains("PlayerAmount \"0\"", sheet);
        // Holding 0 against a cost of 150 leaves the activate button disabled.
        Assert.Contains("ActivateButton [button, disabled]", sheet);

        // The cheat credits 1000, and the sheet has to be reopened to pick up the new amount
        // before Activate can be clicked.
        run.Do("click DebugButton", "frames 40", "click Cheat_SoftCurrency", "click DebugClose",
            "click Btn_ActiveCharacter", "frames 60", "click ActivateButton", "frames 60");
        Assert.Contains("ModalQuestion \"Want to unlock for?150\"", run.Show());
        run.Do("click ModalYes", "frames 60");
        Assert.Contains("SoftCurrency \"850\"", run.Show());
        Assert.True(town.characterList[2].isUnlocked);
        Assert.Same(town.characterList[2], town.activeCharacter);
        Assert.DoesNotContain("PriceTag", run.Show());
        Assert.DoesNotContain("Btn_ActiveCharacter", run.Show());
        // The sheet now shows her owned: a second unlock charges nothing.
        Assert.Contains("PlayerAmount \"850\"", run.Show());
        Assert.Contains("ActivateButton [button, disabled]", run.Show());
        // Do reports "no active button" when the clicked button is disabled, so an owned character
        // cannot be bought again.
        Assert.Contains("no active button", run.Do("click ActivateButton"));

        // Restarts on the same save to show that the unlock and the balance of 850 persist.
        GameRun again = InTown(run);
        Assert.True(GameRun.Find<CharacterManagerTown>().characterList[2].isUnlocked);
        Assert.Contains("SoftCurrency \"850\"", again.Show());
        Assert.DoesNotContain("PriceTag", again.Show());
        Assert.Empty(PlayerLoop.Errors);
    }

    [Fact]
    public void BackInTheConfirmKeepsTheCharacterLockedAndTheCurrency()
    {
        using GameRun run = InTown();
        run.Do("frames 150", "click DebugButton", "click Cheat_SoftCurrency", "click DebugClose",
            "click PriceTag", "click Btn_ActiveCharacter", "frames 60", "click ActivateButton", "frames 60");
        Assert.Contains("ModalNoText \"Back\"", run.Show());
        run.Do("click ModalNo", "frames 60");
        // Backing out leaves the full 1000 and keeps the price tag clickable.
        Assert.Contains("SoftCurrency \"1000\"", run.Show());
        Assert.False(GameRun.Find<CharacterManagerTown>().characterList[2].isUnlocked);
        Assert.Contains("PriceTag [button]", run.Show());
    }

    [Fact]
    public void DebugPanelHoldsTheCameraWhileOpenAndItsCheatsWork()
    {
        using GameRun run = InTown();
        ProCamera2DPanAndZoom pan = GameRun.Find<ProCamera2DPanAndZoom>();
        // Before the panel is open, the cheat button cannot be clicked.
        Assert.Contains("no active button", run.Do("click Cheat_UnlockAllLevels"));
        run.Do("frames 150", "click DebugButton", "frames 60");
        // While the debug panel is open, camera panning and zooming are both off; closing it turns
        // them back on.
        Assert.False(pan.AllowPan || pan.AllowZoom);
        Assert.Equal(Vector3.zero, GameObject.Find("DebugPanel").transform.localPosition);
        run.Do("click Cheat_UnlockAllLevels", "click DebugClose", "frames 60");
        Assert.True(pan.AllowPan && pan.AllowZoom);
        Assert.True(PersistantData.AllLevelUnlocked);
    }

    [Fact]
    public void DayNightCycleGoesThroughItsPhasesAndTheClockShowsTheHour()
    {
        using GameRun run = InTown();
        Assert.Contains("timeDisplay \"Night : 0:00\"", run.Show());
        // Each entry is checked after the matching frame count in the next array has run, one
        // after the other in a single run.
        string[] expected = { "Morning : 7:00", "Day : 13:00", "Evening : 19:00", "Night : 1:00", "Morning : 5:00" };
        int[] frames = { 900, 1800, 1800, 1800, 1200 };
        for (int i = 0; i < expected.Length; i++)
        {
            run.Do("frames " + frames[i]);
            Assert.Contains("timeDisplay \"" + expected[i] + "\"", run.Show());
            // The phase enum name must equal the first word of the clock text.
            Assert.Equal(expected[i].Split(' ')[0], DayNightCycle.phase.ToString());
            // The light gives energy in the morning and by day only.
            Assert.Equal(i < 2 || i == 4, DayNightCycle.EnergyIntensity > 0f);
        }
    }
}
