using System.Linq;
using Player;
using Spine.Unity;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The characters in the town (select, info with skins, buying, the paid random unlock with
/// Eddy), the skin loaders, and the runner version's character select in "Runner_levels".
/// </summary>
public class CharacterTests
{
    /// <summary>A player past the tutorial with the given flowers saved, started again in the menu.</summary>
    static GameRun Returning(int flowers)
    {
        GameRun run = GameRun.Returning(() => { SaveLoad.SaveTutorialStep(5); SaveLoad.SaveCurrency(flowers, 0); });
        KeepTheMenusChoice();
        return run;
    }

    /// <summary>
    /// The town picks a random unlocked character two seconds into the menu; these tests
    /// follow the menu's own choice.
    /// </summary>
    static void KeepTheMenusChoice() { GameRun.Find<CharacterManagerTown>().CancelInvoke(); }

    static void ToCharacters(GameRun run) { run.Do("click Btn_PipSelect", "frames 60"); }

    static UI_CharacterSelectManager Manager { get { return Globals.GameGlobals.ui_managerMenu.ui_characterSelectManager; } }

    static string Selected { get { return PersistantData.selectedPipID + "/" + PersistantData.selectedPipSkinID; } }

    /// <summary>The info panel's shown skin buttons: skin, state and whether it is the selected one.</summary>
    static string[] Skins()
    {
        return Globals.GameGlobals.ui_managerMenu.ui_characterInfo.ui_pipSkinSelectButtons.Where(b => b.gameObject.activeSelf)
            .Select(b => b._skin.skin + ":" + b.skinState + ":" + !b.GetComponent<Button>().interactable).ToArray();
    }

    static bool Saved(string tag) { return ES2.Exists(SaveLoad.GetPath() + "?tag=" + tag); }

    [Fact]
    public void AChosenCharacterAndBoughtSkinAreSavedComeBackAfterARestartAndAreTheOnesTheLevelBuilds()
    {
        using GameRun run = Returning(100);
        ToCharacters(run);
        // Without a save the first character is the chosen one, shown in the town.
        string town = run.Show();
        Assert.Contains("Pip [button]", town);
        Assert.Contains("Bolt [button]", town);
        Assert.DoesNotContain("Nova [button]", town);
        Assert.Contains("InfoTabText \"Pip\"", town);
        Assert.Equal("0/0", Selected);

        // The info panel starts folded when the first pick opens it: the tab folds the details out.
        // A character's first pick gives its gift of 10 flowers.
        run.Do("click InfoTab", "frames 30", "click Bolt", "frames 30");
        string info = run.Show();
        Assert.Contains("InfoTabText \"Bolt\"", info);
        Assert.Contains("CharacterName \"Bolt\"", info);
        Assert.Contains("Speed [slider 0.6]", info);
        Assert.Contains("SkinCost \"100\"", info);
        Assert.DoesNotContain("Skin3", info);
        Assert.Equal(new[] { "bolt_default:Unlocked:True", "bolt_gold:Locked:False" }, Skins());
        Assert.Equal("1/0", Selected);

        run.Do("click Skin2", "frames 30");
        Assert.Contains("BuyCost \"100\"", run.Show());
        Assert.Equal("1/0", Selected);
        run.Do("click BuyButton", "frames 30");
        Assert.Equal(10, SaveLoad.SoftCurrency);
        Assert.Equal(new[] { "bolt_default:Unlocked:False", "bolt_gold:Unlocked:True" }, Skins());
        Assert.Equal("1/1", Selected);

        // Pip has one skin: the skin chosen for Bolt does not carry over. Back on Bolt, the bought
        // skin is picked for nothing.
        run.Do("click Pip", "frames 30");
        Assert.Equal("0/0", Selected);
        run.Do("click Bolt", "frames 30", "click Skin2", "frames 30");
        Assert.Equal("1/1", Selected);
        Assert.Equal(20, SaveLoad.SoftCurrency);

        GameRun again = run.Restart();
        again.Do("frames 60");
        KeepTheMenusChoice();
        SkeletonAnimation townModel = Globals.GameGlobals.ui_managerMenu.characterSkinLoader_MainMenu.GetComponent<SkeletonAnimation>();
        Assert.Equal("Skeleton_Bolt", townModel.skeletonDataAsset.name);
        Assert.Equal("bolt_gold", townModel.initialSkinName);
        Assert.Equal("1/1", Selected);
        ToCharacters(again);
        Assert.Equal("1/1", Selected);
        Assert.Equal(new[] { "bolt_default:Unlocked:False", "bolt_gold:Unlocked:True" }, Skins());
        Assert.Contains("InfoTabText \"Bolt\"", again.Show());
        Assert.Equal("bolt_gold", Manager.LevelCharacter_buttons[1].characterSkinLoader.GetComponent<SkeletonAnimation>().initialSkinName);

        PersistantData.LevelDataToPlay = GameData.Levels.GetLevelData(1);
        Globals.GameGlobals.ui_managerMenu.StartLevel();
        again.Do("frames 290");
        FlightControlled character = GameManager.gameManager.localCharacter;
        Assert.Equal("Bolt", character.characterInfo.CharacterName);
        Assert.Equal("bolt_gold", character.Model.GetComponentInChildren<SkeletonAnimation>().initialSkinName);

        // The level's start panel tells of the character; the end screen slides its info in once
        // the flight ends in the end balloon.
        string level = again.Show();
        Assert.Contains("nameField \"Bolt\"", level);
        Assert.Contains("flightTypeField \"Bolt loves to fly.\"", level);
        Assert.Contains("specialTypeField \"Dash\"", level);
        UI_EndScreen end = GameRun.Find<UI_EndScreen>();
        Assert.Equal(-2000f, end.ui_CharacterInfo.transform.localPosition.y);
        again.Do("key RightArrow down", "frames 80", "key RightArrow up", "frames 520");
        Assert.Contains("Header \"Stage Clear\"", again.Show());
        Assert.Equal(0f, end.ui_CharacterInfo.transform.localPosition.y);
        Assert.Empty(UnityEngine.PlayerLoop.Errors);
    }

    [Fact]
    public void TheInfoTabFoldsTheDetailsOutAgainWhileTheyFoldIn()
    {
        using GameRun run = Returning(0);
        ToCharacters(run);
        run.Do("click InfoTab", "frames 30", "click InfoTab", "frames 5", "click InfoTab", "frames 30");
        Assert.Contains("CharacterName \"Pip\"", run.Show());
        Assert.Equal(1f, Globals.GameGlobals.ui_managerMenu.ui_characterInfo.mainPanel.transform.localScale.y);
    }

    [Fact]
    public void ASkinTooDearOffersTheShopAndSpendsNothing()
    {
        using GameRun run = Returning(50);
        ToCharacters(run);
        run.Do("click Pip", "frames 30", "click InfoTab", "frames 30", "click Bolt", "frames 30", "click Skin2", "frames 30", "click BuyButton", "frames 60");
        Assert.Equal(70, SaveLoad.SoftCurrency);
        Assert.False(Saved("CharacterSkinUnlocked_11"));
        string offer = run.Show();
        Assert.Contains("\"Oh no!\"", offer);
        Assert.Contains("\"Not enough!\"", offer);
        Assert.Equal("1/0", Selected);

        run.Do("click ConfirmBtn", "frames 60");
        Assert.True(Globals.GameGlobals.ui_managerMenu.ui_shop.ShopPanel.activeInHierarchy);
        Assert.Equal(70, SaveLoad.SoftCurrency);
    }

    [Fact]
    public void ThePaidRandomUnlockBringsInTheLockedCharacterWithEddyAndCanBeRunAgainAfterAFailedPayment()
    {
        using GameRun run = Returning(60);
        ToCharacters(run);
        Shop shop = Globals.GameGlobals.ui_managerMenu.ui_shop;

        // Too little: the shop is offered and nothing is spent.
        shop.PurchaseNewCharacter();
        run.Do("frames 30");
        Assert.Contains("\"Not enough!\"", run.Show());
        Assert.Equal(60, SaveLoad.SoftCurrency);

        // The unlock started without the shop's check fails to pay; it must not block the next.
        Manager.UnlockNewCharacter();
        run.Do("frames 30");
        Assert.Equal(new[] { 0, 1 }, Manager._unlockedCharacters);

        Globals.GameGlobals.CHEAT_SoftCurreny();
        shop.PurchaseNewCharacter();
        Assert.Equal(960, SaveLoad.SoftCurrency);
        Assert.True(Saved("CharacterUnlocked_2"));
        run.Do("frames 100");
        Assert.Contains("\"Let's see who wants to join you...\"", run.Show());
        run.Do("frames 90");
        Assert.Contains("Nova [button]", run.Show());
        Assert.Contains("\"Say hello to your new friend!\"", run.Show());
        run.Do("frames 60");
        Assert.Equal(new[] { 0, 1, 2 }, Manager._unlockedCharacters);
        Assert.Equal("2/0", Selected);
        Assert.Contains("InfoTabText \"Nova\"", run.Show());
        Assert.Equal(970, SaveLoad.SoftCurrency);

        GameRun again = run.Restart();
        again.Do("frames 60");
        ToCharacters(again);
        Assert.Contains("Nova [button]", again.Show());
        Assert.Equal("2/0", Selected);
        // The town's life reads the same unlock as the shop wrote it.
        Assert.Empty(UnityEngine.PlayerLoop.Errors);
    }

    [Fact]
    public void TheRunnerCharacterSelectPicksCharacterAndSkinAndUnlocksThemForFlowers()
    {
        using GameRun run = Returning(200);
        Globals.GameGlobals.StartRunner(0, 1);
        run.Do("frames 120");
        Assert.Equal("Runner_levels", run.Scene);
        UI_CharacterSelect select = GameRun.Find<UI_CharacterSelect>();
        select.ui_LoadCharacterSelect();
        run.Do("frames 60");
        string screen = run.Show();
        Assert.Contains("Header \"2. The Forest\"", screen);
        Assert.Contains("Name \"Bolt\"", screen);
        Assert.Contains("LockedName \"Nova\"", screen);
        Assert.Contains("Cost \"150\"", screen);
        Assert.Equal("0/0", Selected);

        // The pips are copies of one prefab, alike in name: they are clicked through their buttons.
        void Click(UI_PipSelectButton pip) { pip.GetComponent<Button>().onClick.Invoke(); run.Do("frames 30"); }

        Click(select.ui_pipSelectButtons[2]);
        Assert.Contains("UnlockNow [button]", run.Show());
        Assert.Equal("0/0", Selected);
        run.Do("click UnlockNow", "frames 30");
        Assert.Contains("ConfirmMessage \"Unlock for 150 flowers?\"", run.Show());
        run.Do("click ConfirmBtn", "frames 30");
        Assert.Equal(50, SaveLoad.SoftCurrency);
        Assert.True(Saved("CharacterUnlocked_2"));
        Assert.Equal("2/0", Selected);
        Assert.DoesNotContain("UnlockNow", run.Show());

        // Bolt's gold skin costs more than is left: refused, nothing spent, the choice kept.
        Click(select.ui_pipSelectButtons[1]);
        Assert.Equal("1/0", Selected);
        Assert.Contains("Name \"bolt_gold\"", run.Show());
        Click(select.ui_pipSkinSelectButtons[1]);
        run.Do("click UnlockNow", "frames 30");
        Assert.Contains("ConfirmTopic \"Not Enough\"", run.Show());
        Assert.Equal(50, SaveLoad.SoftCurrency);
        Assert.False(Saved("CharacterSkinUnlocked_11"));
        Assert.Equal("1/0", Selected);
        Assert.Empty(UnityEngine.PlayerLoop.Errors);
    }
}
