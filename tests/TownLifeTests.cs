/*
 * Drives the town scene frame by frame through GameRun and checks how characters live there. Each
 * test starts from the returning player's town that TownTests.InTown builds, then pushes routines
 * onto a character's Brain or calls the house's Occupants, the Surroundings push or the
 * CharacterManager directly. The tests read back the routine list, positions, animation names and
 * modal texts. Living and Animation look up live scene objects, so they need the town to be loaded
 * first; Until advances one frame at a time so that the timing of a change can be checked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using Xunit;

/// <summary>The characters living in the town, their Brain and routines, the house's places.</summary>
public class TownLifeTests
{
    /// <summary>
    /// Matches the GameObject name and throws if no loaded Character has it, so call it only after
    /// the town's frames have run.
    /// </summary>
    static Character Living(string name) { return UnityEngine.Object.FindObjectsOfType<Character>().First(c => c.name == name); }

    /// <summary>
    /// Reads track 0 of the Spine state; the null-conditional makes an empty track give null
    /// instead of throwing.
    /// </summary>
    static string Animation(Character c) { return c.graphic.GetComponent<SkeletonAnimation>().state.GetCurrent(0)?.Animation.Name; }

    /// <summary>Runs single frames until the condition holds, at most max of them.</summary>
    static bool Until(GameRun run, Func<bool> done, int max = 900)
    {
        // The condition is checked before every frame, so no frame runs once it already holds.
        for (int i = 0; i < max && !done(); i++) run.Do("frames 1");
        // Rechecked after the loop so that a condition first met on the last allowed frame still
        // counts as success.
        return done();
    }

    [Fact]
    public void UnlockedCharactersLiveInTownAndTheirBrainsIdle()
    {
        using GameRun run = TownTests.InTown();
        run.Do("frames 90");
        string town = run.Show();
        // Show prints the unlocker with its active child indented below it; stripping carriage
        // returns keeps the match the same on every line-ending style.
        Assert.Contains("Unlocker_Pip\n          Pip\n", town.Replace("\r", ""));
        Assert.Contains("Unlocker_Nova\n          Locked\n", town.Replace("\r", ""));
        Brain brain = Living("Pip").GetComponent<Brain>();
        // Kept so the test can later prove that the idle routine was replaced by a new instance,
        // not merely kept running.
        Routine idle = brain.activeRoutines[0];
        Assert.Equal(" :: Idle for5", brain.currentAction);
        Assert.Equal("Wait", GameRun.Find<IconManager>().iconRenderer.sprite.name);
        run.Do("frames 300");
        Assert.Single(brain.activeRoutines);
        // After 300 frames there is still exactly one routine, but it is a different object from
        // the first idle.
        Assert.NotSame(idle, brain.activeRoutines[0]);
        Assert.Empty(PlayerLoop.Errors);
    }

    [Fact]
    public void ByDayWanderingPreemptsTheIdleWhichResumesAfterIt()
    {
        using GameRun run = TownTests.InTown();
        run.Do("frames 90");
        Character pip = Living("Pip");
        Brain brain = pip.GetComponent<Brain>();
        Routine idle = brain.activeRoutines[0];
        Vector3 start = pip.transform.position;
        brain.SetRoutine(Routines.wander(pip));
        // SetRoutine puts wander on top of the idle rather than replacing it, which gives a count
        // of two.
        Assert.Equal(2, brain.activeRoutines.Count);
        run.Do("frames 30");
        Assert.Equal("flyAnimationName", Animation(pip));
        Assert.NotEqual(start, pip.transform.position);
        Assert.True(Until(run, () => brain.activeRoutines.Count == 1));
        // When the wander ends, the routine underneath is the same idle instance that was there
        // before.
        Assert.Same(idle, brain.activeRoutines[0]);
        Vector3 p = pip.transform.position;
        // The message prints the position, so a failure shows where the wander left the character.
        Assert.True(p.x >= -5 && p.x <= 4 && p.y >= -5 && p.y <= 4 && p.z >= -4 && p.z <= 0, p.ToString());
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void GoAndSitTakesTheHousesSeatThenLeavesTheHouse(bool toHouse)
    {
        using GameRun run = TownTests.InTown();
        run.Do("frames 90");
        Character pip = Living("Pip");
        Brain brain = pip.GetComponent<Brain>();
        Occupants house = GameRun.Find<Occupants>();
        house.AddOccupant(pip);
        Vector3 start = pip.transform.position;
        // Only the true case points the character at the house; without a source, GoAndSit has
        // nowhere to go.
        if (toHouse) Routines.selectSource(pip, house.gameObject);
        brain.SetRoutine(Routines.GoAndSit(pip, 1f));
        run.Do("frames 2");
        // With no source the routine ends within two frames, the character does not move and stays
        // listed in the house.
        if (!toHouse)
        {
            Assert.Single(brain.activeRoutines);
            Assert.Equal(start, pip.transform.position);
            Assert.Contains(pip, house.CurrentOccupants);
            return;
        }
        Assert.True(Until(run, () => Animation(pip) == "sitAnimationName"));
        Assert.Equal(house.GetPlace("Place_Sit").transform.position, pip.transform.position);
        run.Do("frames 30");
        Assert.Equal(2, brain.activeRoutines.Count);
        run.Do("frames 90");
        Assert.Single(brain.activeRoutines);
        Assert.Equal("idleAnimationName", Animation(pip));
        Assert.DoesNotContain(pip, house.CurrentOccupants);
        // Leaving the house clears the occupancy but keeps the house as the character's recorded
        // target.
        Assert.Same(house.gameObject, pip.pipData.pipTownData.targetObject);
    }

    [Fact]
    public void AtNightANewRoutineWaitsForTheRunningOneThenSleepsInTheHouse()
    {
        using GameRun run = TownTests.InTown();
        DayNightCycle sun = GameRun.Find<DayNightCycle>();
        // Setting this value and running four frames puts the cycle into its night phase, as the
        // next assertion checks.
        sun.currentCycleTime = 95f;
        run.Do("frames 4");
        Assert.Equal(DayNightCycle.DayPhase.Night, DayNightCycle.phase);
        Character pip = Living("Pip");
        Brain brain = pip.GetComponent<Brain>();
        Routine running = brain.activeRoutines[0];
        Routines.selectSource(pip, GameRun.Find<Occupants>().gameObject);
        Routine sleep = Routines.sequence(pip, new List<Routine> { Routines.findSleepSpot(pip), Routines.moveTo(pip), Routines.sleep(pip) });
        brain.SetRoutine(sleep);
        // At night the new routine is queued at index 1 while the one already running stays at
        // index 0.
        Assert.Same(running, brain.activeRoutines[0]);
        Assert.Same(sleep, brain.activeRoutines[1]);
        run.Do("frames 200");
        Assert.Same(running, brain.activeRoutines[0]);
        Assert.True(Until(run, () => Animation(pip) == "sleepAnimationName"));
        Assert.Equal(GameObject.Find("Place_Sleep").transform.position, pip.transform.position);
        run.Do("frames 3");
        // Three frames after the character reaches the sleep spot, the sleep sequence is gone from
        // the list.
        Assert.DoesNotContain(sleep, brain.activeRoutines);
    }

    [Fact]
    public void LeavingToGatherHidesTheCharacterAtThePointAndBringsItBack()
    {
        using GameRun run = TownTests.InTown();
        run.Do("frames 90");
        Character pip = Living("Pip");
        pip.GetComponent<Brain>().SetRoutine(Routines.LeaveAndGather(pip, 2f));
        Assert.True(Until(run, () => !pip.graphic.activeSelf));
        // While hidden, the character is parked at this fixed point; it returns to the origin and
        // is shown again afterwards.
        Assert.Equal(new Vector3(20, 20, -20), pip.transform.position);
        Assert.True(Until(run, () => pip.transform.position == Vector3.zero));
        Assert.True(pip.graphic.activeSelf);
    }

    [Fact]
    public void PlacingAnOccupantAsksFirstAndAFullHouseRefusesOrReplaces()
    {
        using GameRun run = TownTests.InTown();
        run.Do("frames 90");
        Character pip = Living("Pip"), bolt = Living("Bolt");
        Occupants house = GameRun.Find<Occupants>();
        ModalConfirmPanel modal = ModalConfirmPanel.Instance();

        house.PlaceOccupant(pip);
        Assert.Equal("Pip to start gathering?", modal.questionObj.text);
        // The first placement into an empty house asks before doing anything; confirming makes Pip
        // the occupant, whose seat is Place_Sit.
        run.Do("click ModalYes", "frames 30");
        Assert.Same(pip, house.GetOccupant());
        Assert.Same(house.GetPlace("Place_Sit"), house.WhereToGo(pip));

        house.PlaceOccupant(bolt);
        // While the house is full and not replaceable, the prompt only informs: the decline button
        // is hidden and Yes changes nothing.
        Assert.StartsWith("The sign reads", modal.questionObj.text);
        Assert.False(modal.declineButton.gameObject.activeSelf);
        run.Do("click ModalYes", "frames 30");
        Assert.Equal(new[] { pip }, house.CurrentOccupants);

        // Once replacement is allowed, the same placement asks to replace the current occupant,
        // and Yes swaps Bolt in for Pip.
        house.isReplacable = true;
        house.PlaceOccupant(bolt);
        Assert.Equal("Are you sure you want to replace Pip", modal.questionObj.text);
        run.Do("click ModalYes", "frames 30");
        Assert.Equal(new[] { bolt }, house.CurrentOccupants);
    }

    [Fact]
    public void SurroundingsPushAwayFromTheNeighboursNearNowOnly()
    {
        using GameRun run = new GameRun();
        GameObject Body(float x, float y)
        {
            GameObject body = new GameObject("Body");
            body.transform.position = new Vector3(x, y, 0f);
            body.AddComponent<CircleCollider2D>().radius = 0.5f;
            return body;
        }
        Surroundings crowd = Body(500f, 500f).AddComponent<Surroundings>();
        crowd.searchRadius = 5f;
        Body(502f, 500f);
        GameObject leaving = Body(500f, 503f);
        // With two neighbours inside the 5-unit search radius, one 2 units to the right and one 3
        // units up, the push points down and to the left.
        Assert.True(Vector3.Distance(new Vector3(-0.4f, -0.9f, 0f), crowd.CounterVector()) < 0.001f);
        // Moving this neighbour 100 units away drops its vertical part, so neighbours are read at
        // each call and not cached.
        leaving.transform.position = new Vector3(500f, 600f, 0f);
        Vector3 after = crowd.CounterVector();
        Assert.True(Vector3.Distance(new Vector3(-0.4f, 0f, 0f), after) < 0.001f, after.ToString());
    }

    [Fact]
    public void CharacterManagerUnlocksForSoftCurrencyOnceAndTheUnlockerShowsASavedUnlock()
    {
        using GameRun run = TownTests.InTown();
        run.Do("frames 90");
        CharacterManager manager = GameRun.Find<CharacterManager>();
        manager.UnlockCharacter_step1(2, Vector3.zero);
        // With no soft currency, no confirm panel opens.
        Assert.False(ModalConfirmPanel.Instance().PanelBG.activeSelf);
        Globals.GameGlobals.CHEAT_SoftCurreny();
        manager.UnlockCharacter_step1(2, new Vector3(3f, 1f, 0f));
        Assert.Equal("Want to unlock for?150", ModalConfirmPanel.Instance().questionObj.text);
        run.Do("click ModalYes", "frames 30");
        // Confirming the price of 150 leaves 850 of the 1000 the cheat grants.
        Assert.Equal(850, Globals.GameGlobals.softCurrency.Softcurreny_Amount);
        // The new character stands where it was placed, its record saying so.
        Character nova = manager.CharacterContainer.GetComponentInChildren<Character>();
        Assert.Equal("Nova", nova.pipData.name);
        Assert.Equal(2, nova.pipData.pipID);
        Assert.Equal(new Vector3(3f, 1f, 0f), nova.pipData.lastPosition);
        Assert.Equal(new Vector3(3f, 1f, 0f), nova.transform.position);
        Assert.Equal(new[] { 2 }, manager.UnlockedCharacters);
        // A second unlock of the same ID returns null.
        Assert.Null(manager.UnlockCharacter(2));

        // Marking the unlocker before restarting on the same save checks that the unlocked state
        // is shown after loading.
        GameObject.Find("Unlocker_Nova").GetComponent<CharacterUnlocker>().SetUnlockedState();
        GameRun again = TownTests.InTown(run);
        again.Do("frames 60");
        Assert.True(Living("Nova").gameObject.activeInHierarchy);
        Assert.False(GameObject.Find("Unlocker_Nova").transform.Find("Locked").gameObject.activeSelf);
        Assert.True(GameRun.Find<CharacterManagerTown>().characterList[2].isUnlocked);
    }
}
