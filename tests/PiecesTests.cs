/*
 * Tests the pieces of the caves level and the storm in level 3 by starting a returning player's
 * run, placing the character at set coordinates, stepping frames with GameRun.Do, and asserting on
 * scene objects, currency, flight data and time scale. Level starts each run and can first run a
 * setup action, which WithMover uses to swap the character's mover before the level builds the
 * character. Put and Away touch a piece and then move off it. Most piece tests call them in that
 * order so that timed resets run from a single touch. Above and Player.Build add extra pieces at
 * run time, under a parent that stays inactive until every field is set.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The level pieces in the caves and the storm answer the character that flies into them,
/// and each IForce mover flies the character when it is the one on it.
/// </summary>
public class PiecesTests
{
    /// <summary>
    /// Read through the game manager on each access, so it always returns the character of the
    /// current run.
    /// </summary>
    static FlightControlled Character { get { return GameManager.gameManager.localCharacter; } }
    /// <summary>
    /// GameObject.Find returns null for a hidden or destroyed object, so reading .transform then
    /// throws. Tests that expect a piece to be gone call GameObject.Find directly and check for
    /// null.
    /// </summary>
    static Transform Find(string name) { return GameObject.Find(name).transform; }
    static SpriteRenderer Sprite(string name) { return Find(name).GetComponent<SpriteRenderer>(); }

    /// <summary>A returning player in the given level, the character just taken off.</summary>
    static GameRun Level(int level, System.Action beforeStart = null)
    {
        // A run with saved progress, so the menu starts the chosen level and not the first-run
        // introduction.
        GameRun run = GameRun.Returning();
        // Runs before the level data is set and the level started, so a test can change the
        // character base that the level builds its character from.
        beforeStart?.Invoke();
        PersistantData.LevelDataToPlay = Player.GameData.Levels.GetLevelData(level);
        Globals.GameGlobals.ui_managerMenu.StartLevel();
        // Waits out the level's arrival, then holds right for five frames, so the character is
        // already in flight when the test takes over.
        run.Do("frames 290", "key RightArrow down", "frames 5", "key RightArrow up");
        return run;
    }

    /// <summary>Places the flying character, still, at a piece.</summary>
    static void Put(float x, float y)
    {
        Character.transform.position = new Vector3(x, y, 0f);
        // Zeroing the velocity starts the character at rest on the given point, so what happens
        // next comes from the piece there and not from earlier flight.
        Character.RB2d.velocity = Vector2.zero;
    }

    /// <summary>Lifts the character out of the way, high above the level.</summary>
    static void Away() { Put(0f, 40f); }

    [Fact]
    public void FlyingUpTheCavesColumnCollectsTheCoinAndTheChainAndPressesTheButtonForItsListeners()
    {
        using GameRun run = Level(2);
        // Read before flying, so the assertions check the gain and not the total the returning
        // save already holds.
        int currency = SaveLoad.SoftCurrency;
        FX_Manager fx = GameManager.gameManager.fx_Manager;
        Put(Player.Scenes.LevelScene.PickupColumn.x, Player.Scenes.LevelScene.PickupColumn.y);
        // Both arrows are held for 120 frames, which carries the character up the column through
        // its pickups.
        run.Do("key LeftArrow down", "key RightArrow down", "frames 120", "key LeftArrow up", "key RightArrow up");
        // Moved clear before the 40 and 150 frames below, so the button's timed states come from
        // its own timer and not from a second touch.
        Away();

        // Each pickup adds one to the soft currency and one to LevelPickups. Taking the chain in
        // order counts one completed chain.
        Assert.Equal(currency + 4, SaveLoad.SoftCurrency);
        Assert.Equal(4, GameManager.gameManager.activeFlightData.LevelPickups);
        Assert.Equal(1, GameManager.gameManager.activeFlightData.ChainCompleted);
        // The collected coin named Coin no longer appears in the scene dump.
        Assert.DoesNotContain("Coin", run.Show());
        // The four pickup effects are the four that the manager made beforehand, taken from its store.
        Assert.Equal(4, fx.Prefab_Active_FX.Concat(fx.Prefab_Storage_FX).Count(p => p.CompareTag("FX_Pickup")));
        // One active effect sits exactly six units above the Chain object's position.
        Assert.Contains(fx.Prefab_Active_FX, p => p.transform.position == Find("Chain").position + new Vector3(0f, 6f, 0f));

        TriggerObject button = Find("TriggerButton").GetComponent<TriggerObject>();
        // Forty frames on, the button is still activated and its listeners have run. The fade
        // listener is gone, the mover has risen from y 12 to 15, and the rotator stands at 270,
        // which is 0 − 90 wrapped into the 0–360 range.
        run.Do("frames 40");
        Assert.Equal(TriggerObject.TriState.activated, button._CurrentState);
        Assert.DoesNotContain("FadeListener", run.Show());
        Assert.Equal(new Vector3(24f, 15f, 0f), Find("MoveListener").position);
        Assert.Equal(270f, Find("RotateListener").localEulerAngles.z, 1);
        // By now every pickup effect has left the active list.
        Assert.Empty(fx.Prefab_Active_FX);

        // After 150 more frames the button is idle again and each listener is undone: alpha back
        // to 1, y back to 12, angle back to 0.
        run.Do("frames 150");
        Assert.Equal(TriggerObject.TriState.idle, button._CurrentState);
        Assert.Equal(1f, Sprite("FadeListener/Graphic").color.a);
        Assert.Equal(new Vector3(24f, 12f, 0f), Find("MoveListener").position);
        Assert.Equal(0f, Find("RotateListener").localEulerAngles.z, 1);
        // No error was recorded in PlayerLoop.Errors across all the frames this run stepped.
        Assert.Empty(PlayerLoop.Errors);
    }

    [Fact]
    public void AChainTakenOutOfOrderPaysItsCoinsButDoesNotCount()
    {
        using GameRun run = Level(2);
        int currency = SaveLoad.SoftCurrency;
        // Placed at the chain's start; the ten frames let its coins show.
        Put(20f, 0.6f);
        run.Do("frames 10");
        // The coins that the chain reveals show with their graphic.
        Assert.All(new[] { "ChainCoin1", "ChainCoin2", "ChainCoin3" }, coin => Assert.True(Find("Chain/" + coin).GetComponent<Collectable>().childGraphic.activeInHierarchy));
        // The order 3, 1, 2 breaks the chain's sequence. Each coin is still collected, because Put
        // lands the character on it and three frames are run.
        foreach (string coin in new[] { "ChainCoin3", "ChainCoin1", "ChainCoin2" })
        {
            Vector3 at = Find("Chain/" + coin).position;
            Put(at.x, at.y);
            run.Do("frames 3");
        }

        // Three coins pay one each (currency + 3), yet ChainCompleted stays 0 because the order
        // was wrong.
        Assert.Equal(currency + 3, SaveLoad.SoftCurrency);
        Assert.Equal(0, GameManager.gameManager.activeFlightData.ChainCompleted);
    }

    [Fact]
    public void TheDoorSwitchOpensTheDoorTurnsTheBarSlidesTheBlockAndRechargesToSetThemBack()
    {
        using GameRun run = Level(2);
        Assert.Equal(1f, Sprite("DoorGraphic").color.a);
        // Touches the door switch once, then leaves, so the recharge counts from that single
        // touch.
        Put(36f, -2f);
        run.Do("frames 3");
        Away();
        run.Do("frames 40");

        // After activation the door graphic has faded out and its collider is destroyed. The bar
        // has turned to 90, the block has moved from y 0 to 3, and the switch graphic has faded.
        Assert.Equal(0f, Sprite("DoorGraphic").color.a);
        Assert.Null(GameObject.Find("DoorCollider"));
        Assert.Equal(90f, Find("Bar").localEulerAngles.z, 1);
        Assert.Equal(new Vector3(48f, 3f, 0f), Find("Block").position);
        Assert.Equal(0f, Sprite("DoorSystem/DoorSwitch/Graphic").color.a, 1);

        // 120 more frames reach the switch's recharge, which puts each piece back as it started.
        run.Do("frames 120");
        Assert.Equal(1f, Sprite("DoorGraphic").color.a);
        Assert.NotNull(GameObject.Find("DoorCollider"));
        Assert.Equal(0f, Find("Bar").localEulerAngles.z, 1);
        Assert.Equal(new Vector3(48f, 0f, 0f), Find("Block").position);
        Assert.Equal(1f, Sprite("DoorSystem/DoorSwitch/Graphic").color.a);
    }

    /// <summary>
    /// Adds a component of type T on a new object called name under parent, at x and height 30,
    /// above the caves. A child sprite called name + "Graphic" is added for the piece to fade.
    /// </summary>
    static T Above<T>(string name, Transform parent, float x) where T : Component
    {
        T piece = Player.Build.Add<T>(name, parent);
        piece.transform.position = new Vector3(x, 30f, 0f);
        Player.Build.Add<SpriteRenderer>(name + "Graphic", piece.transform);
        return piece;
    }

    /// <summary>
    /// A system high above the caves: a switch, a switch that follows it, a door that starts open
    /// and turns only once, and a bar set at an angle. The switch closes the door, turns the bar on
    /// from its angle and switches the follower off; its recharge turns the bar back and the
    /// follower on, and leaves the door closed.
    /// </summary>
    [Fact]
    public void ASwitchTurnsItsFollowerAndThePiecesOfItsSystemFromHowTheyWereSet()
    {
        using GameRun run = Level(2);
        // Built inactive so that every child's fields are set before any child is enabled. Unity
        // defers Awake and OnEnable on an inactive object until SetActive(true) below.
        GameObject system = new GameObject("TestSystem");
        system.SetActive(false);
        system.AddComponent<TriggerSystem>();
        UniversalTrigger trigger = Above<UniversalTrigger>("TestSwitch", system.transform, 10f);
        // The switch needs a trigger collider so the character's overlap can reach it.
        trigger.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        // The switch resets after TimedReset of 2 seconds and resets its children with it, which
        // the final 120 frames wait for.
        trigger.ResetAfterTime = trigger.ResetChildrenAfterReset = true;
        trigger.TimedReset = 2f;
        UniversalTrigger follower = Above<UniversalTrigger>("TestFollower", system.transform, 14f);
        // The follower is fired by the other trigger, not by the character.
        follower.IsTriggedByOtherTriggers = true;
        TriggerSystemChild door = Above<TriggerSystemChild>("OnceDoor", system.transform, 18f);
        // This door can fire only once, so the recharge leaves it closed.
        door.CanBeTriggerdMultipleTimes = false;
        TriggerSystemChild bar = Above<TriggerSystemChild>("TiltedBar", system.transform, 22f);
        // The bar starts inactive and does not fade, so on the switch it rotates instead.
        bar.StartActive = bar._dissapear = false;
        bar._rotate = true;
        // The bar turns from this preset angle: it reaches 30 + 90 = 120 when switched and goes
        // back to 30 on reset.
        bar.transform.localEulerAngles = new Vector3(0f, 0f, 30f);
        system.SetActive(true);
        Away();
        // Before any touch, the door shows as open (alpha 0) and the bar still stands at 30.
        run.Do("frames 70");
        Assert.Equal(0f, door.graphic.color.a);
        Assert.Equal(30f, bar.transform.localEulerAngles.z, 1);

        Put(10f, 30f);
        run.Do("frames 3");
        Away();
        run.Do("frames 70");
        Assert.Equal(1f, door.graphic.color.a);
        Assert.Equal(120f, bar.transform.localEulerAngles.z, 1);
        // The follower has been switched off, so its graphic's alpha is 0.
        Assert.Equal(0f, follower.childGraphic.color.a);

        // 120 frames pass the 2-second reset. The bar is back at 30 and the follower shows again.
        // The door stays closed because it could fire only once.
        run.Do("frames 120");
        Assert.Equal(1f, door.graphic.color.a);
        Assert.Equal(30f, bar.transform.localEulerAngles.z, 1);
        Assert.Equal(1f, follower.childGraphic.color.a);
    }

    /// <summary>
    /// An invisible trigger, in a group of its own with a listener set at an angle, has no graphic
    /// to set up; flown into, it turns the listener on from that angle.
    /// </summary>
    [Fact]
    public void AnInvisibleTriggerTurnsItsListenerOnFromTheAngleItWasSetAt()
    {
        using GameRun run = Level(2);
        // Built inactive, like the system above, so every field is set before the components are
        // enabled.
        GameObject group = new GameObject("BetaGroup");
        group.SetActive(false);
        TriggerObject trigger = Player.Build.Add<TriggerObject>("InvisibleTrigger", group.transform);
        trigger.transform.position = new Vector3(10f, 30f, 0f);
        trigger.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        // The trigger and the listener are paired through the shared Beta group.
        trigger._Group = TriggerObject.MyTriggerGroup.Beta;
        // An Invisible trigger has no graphic. The run must still end with no recorded error.
        trigger._Type = TriggerObject.MyTriggerType.Invisible;
        TriggerObjectListener turn = Above<TriggerObjectListener>("TiltedListener", group.transform, 14f);
        // The listener turns about its own position.
        turn._Pivot = turn.transform.position;
        turn.transform.localEulerAngles = new Vector3(0f, 0f, 30f);
        turn._Group = TriggerObject.MyTriggerGroup.Beta;
        // NoTrigger and _IsTrigger false make this object a listener only.
        turn._Type = TriggerObject.MyTriggerType.NoTrigger;
        turn._IsTrigger = false;
        turn._ListenerAction = TriggerObjectListener.MyListenerAction.Rotate;
        // From 30, a 90 turn lands at 30 − 90 = −60, which Unity reports as 300. The 40 frames
        // give the 0.5-second turn time to finish.
        turn._Rotation = 90f;
        turn._Duration = 0.5f;
        group.SetActive(true);
        Put(10f, 30f);
        run.Do("frames 40");

        Assert.Equal(300f, turn.transform.localEulerAngles.z, 1);
        Assert.Empty(PlayerLoop.Errors);
    }

    [Fact]
    public void TheRockSwitchStartsTheFallingRocksAndTimeSlowsWhileOneFallsPastTheMiddle()
    {
        using GameRun run = Level(2);
        // Rocks are the objects that carry DeactivateSelf, and none exist before the switch.
        Assert.Empty(Object.FindObjectsOfType<DeactivateSelf>());
        Put(52f, -2f);
        run.Do("frames 3");
        Away();
        run.Do("frames 30");

        DeactivateSelf rock = Object.FindObjectOfType<DeactivateSelf>();
        // Thirty frames after the switch, one rock is falling between y 0 and 8, and time is
        // slowed to between 0.25 and 0.6.
        Assert.InRange(rock.transform.position.y, 0f, 8f);
        Assert.InRange(Time.timeScale, 0.25f, 0.6f);

        // The spawner keeps three rocks that each go back after their time; time comes back
        // between rocks.
        int most = 0, fewerAfterMost = 0;
        float slowest = 1f, fastest = 0f;
        for (int i = 0; i < 50; i++)
        {
            run.Do("frames 10");
            int rocks = Object.FindObjectsOfType<DeactivateSelf>().Length;
            if (most == 3 && rocks < 3) fewerAfterMost++;
            most = System.Math.Max(most, rocks);
            slowest = System.Math.Min(slowest, Time.timeScale);
            fastest = System.Math.Max(fastest, Time.timeScale);
        }
        Assert.Equal(3, most);
        Assert.True(fewerAfterMost > 0);
        // The slowest sample is exactly 0.25 and the fastest is back to 1, so the slowdown lifts
        // between rocks.
        Assert.Equal(0.25f, slowest);
        Assert.Equal(1f, fastest);
    }

    [Fact]
    public void TriggeredTwiceTheRockSpawnerRunsOneLoopAndASpawnerThatStartsActiveSpawnsAlone()
    {
        using GameRun run = Level(2);
        Away();
        Spawn_Hazard rocks = Find("RockSpawner").GetComponent<Spawn_Hazard>();
        TriggerSystem system = rocks.GetComponentInParent<TriggerSystem>();
        // The second trigger arrives while the first loop runs. After ResetObject and 150 frames
        // no rock remains.
        system.Triggered();
        run.Do("frames 3");
        system.Triggered();
        rocks.ResetObject();
        run.Do("frames 150");
        Assert.Empty(Object.FindObjectsOfType<DeactivateSelf>());

        // Outside any trigger system, a spawner that starts active spawns from its own start.
        Spawn_Hazard stones = Player.Build.Add<Spawn_Hazard>("StoneSpawner");
        stones.transform.position = new Vector3(-80f, 30f, 0f);
        stones.MaxSpawnObjects = 1;
        stones.IntervalTime = 0.5f;
        stones.ResetTime = 5f;
        stones.TargetPos = stones.transform;
        stones.TargetObject = rocks.TargetObject;
        run.Do("frames 3");
        Assert.Single(Object.FindObjectsOfType<DeactivateSelf>());
    }

    [Fact]
    public void TheCloseCallEndsWhenItsObstacleIsDestroyed()
    {
        using GameRun run = Level(2);
        Away();
        // An Obstacle-tagged body with no gravity, placed at (58, 2), slows time to 0.25 within
        // three frames. Destroying it must bring time back to 1 with no error.
        Rigidbody2D boulder = Player.Build.Add<Rigidbody2D>("Boulder");
        boulder.tag = "Obstacle";
        boulder.gravityScale = 0f;
        boulder.gameObject.AddComponent<CircleCollider2D>();
        boulder.transform.position = new Vector3(58f, 2f, 0f);
        run.Do("frames 3");
        Assert.Equal(0.25f, Time.timeScale);

        Object.Destroy(boulder.gameObject);
        run.Do("frames 3");
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(PlayerLoop.Errors);
    }

    [Fact]
    public void ASeparatedSpriteDrawsWhereItsOriginalStands()
    {
        using GameRun run = new GameRun();
        // Runs in a fresh GameRun with no level. The separator disables the original renderer and
        // draws through its first child, placed at the original's position.
        SpriteRenderer sign = Player.Build.Add<SpriteRenderer>("Sign");
        sign.transform.position = new Vector3(5f, 3f, 0f);
        sign.gameObject.AddComponent<SpriteSeperator>();
        run.Do("frames 1");
        Assert.False(sign.enabled);
        Assert.Equal(sign.transform.position, sign.transform.GetChild(0).position);
    }

    [Fact]
    public void TheTrailShowsTheCharactersSlotsAndTakesItemsPastThemWhenTheQuestSetsNoLimit()
    {
        using GameRun run = Level(2);
        Away();
        // Cloned first, so the carry limit of 2 is set on this character's copy and not on the
        // settings it shared with characterInfo.
        Character.flightSettings = Object.Instantiate(Character.flightSettings);
        Character.flightSettings.O_MaxPickupCarryAmount = 2;
        UI_InGame inGame = Character.GetComponentInChildren<UI_InGame>();
        CollectableTrail trail = Player.Build.Add<CollectableTrail>("Trail");
        trail.ui_ingame = inGame;
        trail.ItemSlot = Player.Build.Sprite("ItemSlot");
        trail.Backpack_ContentList = new[] { Player.Build.Add<UnityEngine.UI.Image>("Slot0", trail.transform), Player.Build.Add<UnityEngine.UI.Image>("Slot1", trail.transform) };
        // ui_background is set through Player.Wire.Set, and Init runs only after every field is
        // wired.
        Player.Wire.Set(trail, "ui_background", Player.Build.Add<UnityEngine.UI.Image>("Background", trail.transform));
        trail.Init(Character);
        run.Do("frames 1");
        // With a carry amount of 2, the in-game UI shows Slot2 and hides Slot3.
        Assert.True(inGame.Slot2.gameObject.activeSelf);
        Assert.False(inGame.Slot3.gameObject.activeSelf);

        // Nothing to take off an empty trail; the activation quest sets no carry limit.
        trail.RemoveCollectable();
        // Three items go past the carry amount of 2. All three are stored, the trail is not full,
        // and slot index 1 shows ItemSlot.
        for (int i = 0; i < 3; i++) trail.AddCollectable(Player.Build.Add<Pip_QuestItem>("Part" + i));
        Assert.Equal(3, trail.questItems_Stored);
        Assert.False(trail._isfull);
        Assert.Equal(trail.ItemSlot, trail.Backpack_ContentList[1].sprite);
        Assert.False(inGame.Slot3.gameObject.activeSelf);
    }

    [Fact]
    public void TimeWarpSlowsTimeAndBringsItBack()
    {
        using GameRun run = Level(2);
        // Touching the warp at x 66 slows time to between 0.5 and 0.6 within three frames; 60
        // frames later it is back at 1.
        Put(66f, -2f);
        run.Do("frames 3");
        Assert.InRange(Time.timeScale, 0.5f, 0.6f);
        run.Do("frames 60");
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TheBouncePadThrowsTheCharacterUp()
    {
        using GameRun run = Level(2);
        // Placed on the pad at rest. After 40 frames the character must be above y 2.
        Put(70f, -3.4f);
        run.Do("frames 40");
        Assert.True(Character.transform.position.y > 2f);
    }

    [Theory]
    [InlineData("ToxicBubble", 75.2f)]
    [InlineData("CoredBubble", 79.2f)]
    public void ABubbleThatTheCharacterHitsPops(string bubble, float x)
    {
        using GameRun run = Level(2);
        Put(x, 0f);
        run.Do("frames 30");
        Assert.Equal(0f, Sprite(bubble + "/Graphic").color.a);

        // Popped, it no longer stands in the way.
        run.Do("frames 30");
        // After 60 frames in all, the character is put back where the bubble was. A bubble still
        // standing would push it off, so its x must stay at x to one decimal.
        Put(x, 0f);
        run.Do("frames 3");
        Assert.Equal(x, Character.transform.position.x, 1);
    }

    [Fact]
    public void TheCaveGateOpensOnTheWayInAndClosesBehind()
    {
        using GameRun run = Level(2);
        // The entrance trigger at x 84 opens the gate. Ten frames on, the top pillar is moving
        // between its closed 3 and open 7.
        Put(84f, -2f);
        run.Do("frames 3");
        Away();
        run.Do("frames 10");
        Assert.InRange(Find("PillarTop").localPosition.y, 3.1f, 6.9f);
        // Fully open: top at 7, bottom at −9, and the open trigger's graphic is gone.
        run.Do("frames 60");
        Assert.Equal(7f, Find("PillarTop").localPosition.y);
        Assert.Equal(-9f, Find("PillarBottom").localPosition.y);
        Assert.Null(GameObject.Find("OpenTriggerGraphic"));

        // The trigger behind the gate at x 92 closes it back to 3 and −3, and its graphic returns.
        Put(92f, -2f);
        run.Do("frames 3");
        Away();
        run.Do("frames 40");
        Assert.Equal(3f, Find("PillarTop").localPosition.y);
        Assert.Equal(-3f, Find("PillarBottom").localPosition.y);
        Assert.NotNull(GameObject.Find("OpenTriggerGraphic"));
    }

    [Fact]
    public void TheSceneryAnswersTheCharacter()
    {
        using GameRun run = Level(2);
        // Near the finish pillar, its light shows the sprite named pillar_on.
        Put(-24f, -2f);
        run.Do("frames 3");
        Assert.Equal("pillar_on", Sprite("FinishPillar/Light").sprite.name);

        // The pupil exists only once the character is near. At x −30 it appears at x −31.
        Assert.Null(GameObject.Find("Pupil"));
        Put(-30f, -2f);
        run.Do("frames 3");
        Assert.Equal(-31f, Find("Pupil").position.x, 2);
        // Back within the half second that the pupil takes to shrink, it stays.
        Away();
        // Away for 10 frames, under the half second, then back for 40: the pupil still exists. A
        // full 40 frames away removes it.
        run.Do("frames 10");
        Put(-30f, -2f);
        run.Do("frames 40");
        Assert.NotNull(GameObject.Find("Pupil"));
        Away();
        run.Do("frames 40");
        Assert.Null(GameObject.Find("Pupil"));

        MeshFilter blade = Find("Grass/Blade0").GetComponent<MeshFilter>();
        // Moving from x −45 to −43 bends the first blade: vertex 1 moves below 0.2 in x, and 70
        // frames away it springs back to 0.5.
        Put(-45f, -3f);
        run.Do("frames 3");
        Put(-43f, -3f);
        run.Do("frames 3");
        Assert.True(blade.mesh.vertices[1].x < 0.2f);
        Away();
        run.Do("frames 70");
        Assert.Equal(0.5f, blade.mesh.vertices[1].x);

        Put(-53f, -2f);
        run.Do("frames 10");
        // After ten frames near it, the chaser has moved right past x −52.
        Assert.True(Find("Chaser").position.x > -52f);

        // In two seconds the firefly goes once round its spline of two curves: through the far end
        // of the first and over and under the middle. The gear turns a hundred degrees a second.
        float far = 99f, top = -99f, bottom = 99f;
        // Over 120 frames, two seconds, far records the closest approach to (−66, 4), and top and
        // bottom the highest and lowest y.
        for (int i = 0; i < 120; i++)
        {
            run.Do("frames 1");
            Vector3 at = Find("Firefly").position;
            far = System.Math.Min(far, Vector3.Distance(at, new Vector3(-66f, 4f, 0f)));
            top = System.Math.Max(top, at.y);
            bottom = System.Math.Min(bottom, at.y);
        }
        Assert.InRange(far, 0f, 0.1f);
        Assert.Equal(5.5f, top, 1);
        Assert.Equal(2.5f, bottom, 1);
        // Read after the firefly loop. Thirty frames is half a second, so 100 degrees a second
        // gives 50 degrees, wrapped with % 360 because eulerAngles stays within 0–360.
        float angle = Find("Gear").eulerAngles.y;
        run.Do("frames 30");
        Assert.Equal((angle + 50f) % 360f, Find("Gear").eulerAngles.y, 1);
    }

    [Fact]
    public void TheCoinsOfARangeShowWhenTheCharacterComesAndFlyToTheCounterWithTheirValue()
    {
        using GameRun run = Level(2);
        int currency = SaveLoad.SoftCurrency;
        // Coins of the range do not exist until the character comes near.
        Assert.Null(GameObject.Find("CoinInLevel0"));
        Put(28f, -2f);
        run.Do("frames 3");
        Away();
        run.Do("frames 40");
        // The coin shows at (27, 0) but has not paid yet: currency is unchanged until the coins
        // reach the counter.
        Assert.Equal(new Vector3(27f, 0f, 0f), Find("CoinInLevel0").position);
        Assert.Equal(currency, SaveLoad.SoftCurrency);

        // Ninety frames later the coin has reached the counter and is gone, having paid 3 in all.
        run.Do("frames 90");
        Assert.Null(GameObject.Find("CoinInLevel0"));
        Assert.Equal(currency + 3, SaveLoad.SoftCurrency);
    }

    [Fact]
    public void StormTriggersRaiseAndLowerTheThunderstorm()
    {
        using GameRun run = Level(3);
        Thunderstorm storm = GameManager.gameManager.thunderStorm;
        // The storm trigger at x 24 and 260 frames bring the storm fully on: particles play and
        // the ambient sky's red matches DarkColor to one decimal.
        Put(24f, -2f);
        run.Do("frames 3");
        Away();
        run.Do("frames 260");
        Assert.True(storm._isStormOn);
        Assert.True(storm.StormParticles.isPlaying);
        Assert.Equal(storm.DarkColor.r, RenderSettings.ambientSkyColor.r, 1);

        // The trigger at x 32 reverses it, back to LightColor.
        Put(32f, -2f);
        run.Do("frames 3");
        Away();
        run.Do("frames 260");
        Assert.False(storm._isStormOn);
        Assert.False(storm.StormParticles.isPlaying);
        Assert.Equal(storm.LightColor.r, RenderSettings.ambientSkyColor.r, 1);
    }

    [Fact]
    public void TheCharacterPartsTheCameraAndTheDangerEdgesFollowTheFlight()
    {
        using GameRun run = Level(2);
        // At the start the camera sits farther back than z −20.
        Assert.True(Camera.main.transform.position.z < -20f, "zoomed out while slow");

        // The head and limbs follow the flight's rotation when a model carries the bones' script.
        Spine.Unity.SkeletonAnimation skeleton = Character.Model.GetComponentInChildren<Spine.Unity.SkeletonAnimation>();
        DynamicAnimation limbs = skeleton.gameObject.AddComponent<DynamicAnimation>();
        limbs.HeadBone = "head";
        limbs.UpperArm_Back = "arm_back";
        limbs.UpperArm_Front = "arm_front";
        limbs.UpperLeg_Back = "leg_back";
        limbs.UpperLeg_Front = "leg_front";
        // NewRotation 30 is the flight rotation that the bone angles below are checked against.
        Character.NewRotation = 30f;

        DustEffect dust = Character.GetComponentInChildren<DustEffect>();
        Transform stretched = Character.GetComponent<Dynamic_Deformer>().SpriteToDeform.transform;
        // Near the ground with both arrows held: dust emits, the bottom counter-force points down,
        // and the sprite stretches tall and thin.
        Put(-60f, -3.5f);
        run.Do("key LeftArrow down", "key RightArrow down", "frames 15");
        Assert.True(dust.ParticleObject.GetComponent<ParticleSystem>().emission.enabled, "dust over the ground");
        Assert.True(Character.CounterForce_Bottom.y < 0f);
        Assert.True(stretched.localScale.y > 1.2f && stretched.localScale.x < 0.8f, "stretched rising");
        Assert.Equal(50f, skeleton.Skeleton.FindBone("arm_back").Rotation, 2);
        Assert.Equal(52f, skeleton.Skeleton.FindBone("arm_front").Rotation, 2);
        Assert.Equal(132.5f, skeleton.Skeleton.FindBone("leg_back").Rotation, 2);

        run.Do("key LeftArrow up", "key RightArrow up");
        // High up, tilted −20 and with no keys: no dust, and the sprite squashes.
        Put(-60f, 20f);
        Character.RB2d.rotation = -20f;
        run.Do("frames 15");
        Assert.False(dust.ParticleObject.GetComponent<ParticleSystem>().emission.enabled, "no dust high up");
        Assert.True(stretched.localScale.y < 0.8f, "squashed falling");
        // The head turns from its offset by the body's tilt, nose down here.
        Assert.Equal(-210f, skeleton.Skeleton.FindBone("head").Rotation, 1);

        // Walls push from the side they are on; obstacles count as none.
        Put(38.5f, 1f);
        // Two frames are enough to set WallHitVector: beside the wall at x 38.5 its x passes 0.8,
        // beside the obstacle at x −14.5 it is 0.
        run.Do("frames 2");
        Assert.True(Character.WallHitVector.x > 0.8f);
        Put(-14.5f, 2f);
        run.Do("frames 2");
        Assert.Equal(0f, Character.WallHitVector.x);

        UI_Danger danger = GameManager.gameManager.gameUI.ui_Danger;
        CanvasGroup edges = danger.GetComponent<CanvasGroup>();
        // ShowDanger brings the edges' alpha into 0.25–0.55 within 20 frames and starts a constant
        // camera shake. StopDanger clears both within 10 frames.
        danger.ShowDanger();
        run.Do("frames 20");
        Assert.InRange(edges.alpha, 0.25f, 0.55f);
        Assert.True(Com.LuisPedroFonseca.ProCamera2D.ProCamera2DShake.Instance.IsConstantShaking);
        danger.StopDanger();
        run.Do("frames 10");
        Assert.Equal(0f, edges.alpha);
        Assert.False(Com.LuisPedroFonseca.ProCamera2D.ProCamera2DShake.Instance.IsConstantShaking);
        Assert.Empty(PlayerLoop.Errors);
    }

    [Fact]
    public void TheMagnetWidensThePickupCircleForItsTime()
    {
        using GameRun run = Level(2);
        // The magnet's pickup circle on the character, as wide as its body until the magnet is on.
        GameObject circle = Player.Build.Object("Magnet", Character.transform);
        // Tagged Player and on the character's layer, so pickups react to the circle as they do to
        // the character.
        circle.tag = "Player";
        circle.layer = Player.Scenes.MenuScene.CharacterLayer;
        CircleCollider2D pickup = circle.AddComponent<CircleCollider2D>();
        pickup.isTrigger = true;
        // Wire.Fill sets the magnet's references before it is used.
        PowerupMagnet magnet = Player.Wire.Fill(circle.AddComponent<PowerupMagnet>());
        int currency = SaveLoad.SoftCurrency;
        // Without the magnet, staying at (24, −1) collects nothing.
        Put(24f, -1f);
        run.Do("frames 3");
        Assert.Equal(currency, SaveLoad.SoftCurrency);

        // The 1-second custom timer widens the radius to 10 at once. Ten three-frame visits then
        // draw in four coins and complete the chain.
        magnet.StartCustomMagnetTimer(1f);
        Assert.Equal(10f, pickup.radius);
        for (int i = 0; i < 10; i++)
        {
            Put(24f, -1f);
            run.Do("frames 3");
        }
        Assert.Equal(currency + 4, SaveLoad.SoftCurrency);
        Assert.Equal(1, GameManager.gameManager.activeFlightData.ChainCompleted);
        Assert.True(magnet.RadiusIcon.activeSelf);

        // Ninety frames is past the 1 second: the radius is back to 0.5 and the icon is off.
        // MagnetDuration is still 6, so the custom time did not replace it.
        run.Do("frames 90");
        Assert.Equal(0.5f, pickup.radius);
        Assert.Equal(6f, magnet.MagnetDuration);
        Assert.False(magnet.RadiusIcon.activeSelf);

        // Started again while on, the magnet runs its time from then, and then its normal one.
        magnet.StartCustomMagnetTimer(1f);
        // Restarted after 30 frames. 45 frames later is 75 frames from the first start, past 1
        // second, yet the radius is still 10 because the time counts from the restart. Thirty
        // frames after that, 75 from the restart, it is off.
        run.Do("frames 30");
        magnet.StartCustomMagnetTimer(1f);
        run.Do("frames 45");
        Assert.Equal(10f, pickup.radius);
        run.Do("frames 30");
        Assert.Equal(0.5f, pickup.radius);
        // StartMagnet runs the 6-second MagnetDuration, so the magnet is still on after 300
        // frames, five seconds.
        magnet.StartMagnet();
        run.Do("frames 300");
        Assert.Equal(10f, pickup.radius);
    }

    [Theory]
    [InlineData(typeof(CharacterForce))]
    [InlineData(typeof(CharacterForce_absolute))]
    [InlineData(typeof(CharacterForce_absoluteForce))]
    public void EachMoverFliesTheCharacterWhenItIsTheOneOnIt(System.Type mover)
    {
        using GameRun run = Level(1, () =>
        {
            // Removes the default two-finger mover from the character base and adds the given one
            // before the level builds the character.
            GameObject body = Globals.GameGlobals._gameManager.characterConstructor.characterBase;
            Object.DestroyImmediate(body.GetComponent<CharacterForce_absolute2Finger>());
            Player.Wire.Fill(body.AddComponent(mover));
        });
        Vector3 start = Character.transform.position;
        // After 90 frames of holding right, the swapped mover must be Character.force, with the
        // character more than 4 right and 1 up from where it took off.
        run.Do("key RightArrow down", "frames 90");

        Assert.IsType(mover, Character.force);
        Assert.True(Character.transform.position.x > start.x + 4f, "moved right");
        Assert.True(Character.transform.position.y > start.y + 1f, "moved up");
    }

    /// <summary>A returning player in the Forest, the character flown by the given mover.</summary>
    static GameRun WithMover(System.Type mover)
    {
        return Level(1, () =>
        {
            GameObject body = Globals.GameGlobals._gameManager.characterConstructor.characterBase;
            // The two-finger mover is already on the base, so it is kept as is.
            if (mover == typeof(CharacterForce_absolute2Finger)) return;
            Object.DestroyImmediate(body.GetComponent<CharacterForce_absolute2Finger>());
            Player.Wire.Fill(body.AddComponent(mover));
        });
    }

    [Fact]
    public void ASomersaultFacingRightStartsFromTheBodysTilt()
    {
        using GameRun run = WithMover(typeof(CharacterForce));
        // At y 400, clear of every piece, tilted 30, then a backward swipe.
        Put(0f, 400f);
        Character.RB2d.rotation = 30f;
        ((CharacterForce)Character.force).SwipeBackwards();
        run.Do("frames 1");
        // The character still faces right, and the somersault starts from the tilt: one frame
        // later the rotation lies between 30 and 45.
        Assert.Equal(Vector2.right, Character.CharacterDirection);
        Assert.InRange(Character.RB2d.rotation, 30f, 45f);
    }

    /// <summary>Past its top speed a mover brakes the character back toward it.</summary>
    [Theory]
    [InlineData(typeof(CharacterForce_absolute2Finger), 25f)]
    [InlineData(typeof(CharacterForce_absoluteForce), 3000f)]
    public void EachMoverBrakesTheCharacterFlyingPastItsTopSpeed(System.Type mover, float top)
    {
        using GameRun run = WithMover(mover);
        // No drag, no touch: along the flight only the brake acts.
        Character.flightSettings.P_LinearDrag = Character.RB2d.drag = 0f;
        // Speed is set to three times the top: 75 for the two-finger mover, 9000 for the force
        // mover. After 20 frames the x velocity must have dropped.
        Put(0f, 400f);
        Character.RB2d.velocity = new Vector2(top * 3f, 0f);
        run.Do("frames 20");
        Assert.True(Character.RB2d.velocity.x < top * 3f, Character.RB2d.velocity.ToString());
    }
}
