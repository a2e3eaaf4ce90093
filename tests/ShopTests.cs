/*
 * Exercises the economy around the menu: buying flowers in the shop, the receipt check, rewarded
 * ads, and energy. For energy it covers spending, regaining over real time, and refills paid in
 * flowers. It also covers the crash-time retry offer, the dialog's timing and the modal confirm
 * panel. Each outcome a test needs from the store or ads is queued through StandInStore or
 * StandInAds before the click that triggers it, and analytics are read back from StandInAnalytics.
 * Purse and Energy read the game's global currency and energy objects, which the tests both change
 * and inspect.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// The currencies, the shop with its packs, characters and ads, the energy with its
/// refill, and the confirm panels and the dialog.
/// </summary>
public class ShopTests
{
    /// <summary>Goes from the menu's play button to the map and plays the first stage.</summary>
    static void PlayFromMap(GameRun run)
    {
        // The last wait is only two frames, so callers see the state just after StagePlay; the
        // energy timer test depends on it still reading 19:59.
        PersistantData.selectedPipID = 0;
        run.Do("click ui_Play", "frames 60", "click ui_Play", "frames 200", "click LVL_Introduction_Tutorial", "frames 60", "click StagePlay", "frames 2");
    }

    /// <summary>
    /// The soft currency is the one the texts call flowers; refills are paid from it.
    /// </summary>
    static Currency Purse { get { return Globals.GameGlobals.ui_perm.ui_currency; } }
    static EnergyControl Energy { get { return Globals.GameGlobals.energyControl; } }

    /// <summary>
    /// GameObject.Find only finds active objects, so the named object must be showing or this
    /// throws.
    /// </summary>
    static string Text(string name) { return GameObject.Find(name).GetComponent<TMPro.TMP_Text>().text; }

    [Fact]
    public void TheShopSellsAFlowerPackOnlyWhenTheStorePays()
    {
        using GameRun run = GameRun.Returning();
        // The shop opens on the characters tab, whose button is disabled as the current tab. There
        // is no ads tab, and opening the shop logs a store_opened event.
        run.Do("click CurrencyButton", "frames 40");
        string shop = run.Show();
        Assert.Contains("CharactersTab [button, disabled]", shop);
        Assert.Contains("CharactersPanel", shop);
        Assert.DoesNotContain("AdsTab", shop);
        Assert.Contains(StandInAnalytics.Events, e => e.name == "store_opened");

        // With no purchase queued to pay, BuySmall adds nothing and the balance stays at 0.
        run.Do("click FlowersTab", "frames 5", "click BuySmall", "frames 5");
        Assert.Contains("FlowersTab [button, disabled]", run.Show());
        Assert.Equal("0", Text("SoftCurrency"));

        // Once the store is set to pay, the two clicks end at 250 flowers, and the restart shows
        // that amount was saved.
        StandInStore.PayNextPurchase();
        run.Do("click BuySmall", "frames 5", "click BuySmall", "frames 5");
        Assert.Equal("250", Text("SoftCurrency"));

        GameRun again = run.Restart();
        again.Do("frames 60");
        Assert.Equal("250", Text("SoftCurrency"));
    }

    [Fact]
    public void ACompletionWithoutAPaidReceiptIsRefusedByTheReceiptCheck()
    {
        using GameRun run = GameRun.Returning();
        run.Do("click Btn_Bank", "frames 40", "click FlowersTab", "frames 5");
        Product declined = null;
        // The failed purchase's Product is captured so it can be replayed below as if the store
        // had completed it.
        GameObject.Find("BuyBig").GetComponent<IAPButton>().onPurchaseFailed.AddListener((p, r) => declined = p);
        run.Do("click BuyBig", "frames 5");
        Assert.NotNull(declined);

        // Completing an unpaid product directly must be rejected by the receipt check. No flowers
        // are added, and the analytics context reads currency : not valid.
        GameRun.Find<Shop>().PurchaseComplete(declined);
        Assert.Equal(0, Purse.Softcurreny_Amount);
        Assert.Contains(StandInAnalytics.Events, e => e.name == "iap_transaction" && (string)e.data["transaction_context"] == "currency : not valid");
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ARewardedAdFromTheShopRewardsOnlyWhenWatchedToTheEnd(bool finish)
    {
        using GameRun run = GameRun.Returning();
        run.Do("click Btn_Bank", "frames 40");
        // The ads panel is opened directly because the shop shows no ads tab by default.
        GameRun.Find<Shop>().OpenAdsPanel();
        int rewards = 0;
        // A reward is counted through OnAdvertisementFinished: a finished ad gives 1 and a skipped
        // one gives 0. The showing flag is cleared either way.
        Singleton<SocialManager>.Instance.OnAdvertisementFinished += () => rewards++;
        if (finish) StandInAds.FinishNextAd(); else StandInAds.SkipNextAd();
        run.Do("click WatchAd", "frames 10");
        Assert.Equal(finish ? 1 : 0, rewards);
        Assert.False(Singleton<SocialManager>.Instance.IsShowingAd);
    }

    [Fact]
    public void WithNoAdToShowTheShopsAdGivesUpAfterASecondWithoutReward()
    {
        using GameRun run = GameRun.Returning();
        run.Do("click Btn_Bank", "frames 40");
        GameRun.Find<Shop>().OpenAdsPanel();
        int rewards = 0;
        SocialManager social = Singleton<SocialManager>.Instance;
        social.OnAdvertisementFinished += () => rewards++;
        // Nothing is queued, so the ad neither finishes nor skips. At 30 frames the manager is
        // still waiting; by 90 it has stopped, marked itself finished, paid no reward and counted
        // no ad shown.
        run.Do("click WatchAd", "frames 30");
        Assert.True(social.IsShowingAd);
        run.Do("frames 60");
        Assert.False(social.IsShowingAd);
        Assert.True(social.IsFinishedShowingAd);
        Assert.Equal(0, rewards);
        Assert.Equal(0, social.AdsShown);
    }

    [Fact]
    public void PlayingALevelUsesOneEnergyAndTheTimerCountsDown()
    {
        using GameRun run = GameRun.Returning();
        // At full energy the timer reads Full and no AddMore button is offered.
        Assert.Equal("Full", Text("EnergyTimer"));
        Assert.DoesNotContain("AddMore", run.Show());

        PlayFromMap(run);
        // Playing costs one of the five energy, and the count is saved at once. The timer starting
        // at 19:59 shows one energy returns over twenty minutes.
        Assert.Equal("4", Text("EnergyCount"));
        Assert.Equal("19:59", Text("EnergyTimer"));
        Assert.Equal(4, SaveLoad.Energy);
        Assert.Equal(UI_MenuStates.Play, Globals.GameGlobals.ui_managerMenu.state);
    }

    /// <summary>
    /// The rows trace as follows. Three energy saved 25 minutes ago gains one after 20 minutes,
    /// making 4, and is 5 minutes into the next, so the timer reads 14:something. Saved 120 minutes
    /// ago, it would gain six but stops at the maximum of 5, so the timer reads Full.
    /// </summary>
    [Theory]
    [InlineData(25, 4, "14:")]
    [InlineData(120, 5, "Full")]
    public void EnergyComesBackOverRealTimeWhileTheGameIsClosed(int minutesAgo, int energy, string timer)
    {
        using GameRun run = GameRun.Returning(() => SaveLoad.SaveEnergy(3, DateTime.Now.AddMinutes(-minutesAgo)));
        Assert.Equal(energy, Energy._currentEnergy);
        Assert.Equal(energy.ToString(), Text("EnergyCount"));
        Assert.StartsWith(timer, Text("EnergyTimer"));
    }

    [Fact]
    public void WithNoEnergyLeftPlayOffersTheRefillInstead()
    {
        using GameRun run = GameRun.Returning(() => SaveLoad.SaveEnergy(0, DateTime.Now));
        // With zero energy the map's play path does not start the level and offers the 50-flower
        // refill instead.
        PlayFromMap(run);
        run.Do("frames 40");
        Assert.Equal(0, Energy._currentEnergy);
        Assert.NotEqual(UI_MenuStates.Play, Globals.GameGlobals.ui_managerMenu.state);
        Assert.Equal("Refill all your energy for 50 ?", Text("ConfirmMessage"));
        Assert.Equal("Refill!", Text("ConfirmText"));
    }

    [Theory]
    [InlineData(50)]
    [InlineData(49)]
    public void TheRefillIsPaidWithFlowersOrSendsThePlayerToTheShop(int flowers)
    {
        using GameRun run = GameRun.Returning(() => SaveLoad.SaveEnergy(2, DateTime.Now));
        // The refill costs 50 flowers. Exactly 50 pays and leaves 0. With 49 the second confirm
        // leads to the shop, and the flowers are untouched.
        Purse.AddSoftCurrency(flowers);
        run.Do("click AddMore", "frames 40");
        Assert.Equal("Out of energy?", Text("ConfirmTopic"));
        run.Do("click ConfirmBtn", "frames 40");
        if (flowers >= 50)
        {
            Assert.Equal(5, Energy._currentEnergy);
            Assert.Equal(0, Purse.Softcurreny_Amount);
            Assert.DoesNotContain("ConfirmPanel", run.Show());
            return;
        }
        Assert.Equal(2, Energy._currentEnergy);
        Assert.Equal("Not enough!", Text("ConfirmMessage"));
        run.Do("click ConfirmBtn", "frames 40");
        string shown = run.Show();
        Assert.Contains("ShopPanel", shown);
        Assert.DoesNotContain("ConfirmPanel", shown);
        Assert.Equal(49, Purse.Softcurreny_Amount);
    }

    [Fact]
    public void CancelClosesTheConfirmWithoutRefilling()
    {
        using GameRun run = GameRun.Returning(() => SaveLoad.SaveEnergy(2, DateTime.Now));
        // Cancel closes the confirm without spending: energy stays 2 and flowers stay 100.
        Purse.AddSoftCurrency(100);
        run.Do("click AddMore", "frames 40", "click CancelBtn", "frames 40");
        Assert.DoesNotContain("ConfirmPanel", run.Show());
        Assert.Equal(2, Energy._currentEnergy);
        Assert.Equal(100, Purse.Softcurreny_Amount);
    }

    [Theory]
    [InlineData("refill")]
    [InlineData("cancel")]
    [InlineData("shop")]
    public void ACrashWithNoEnergyLeftRetriesOnlyAfterARefill(string choice)
    {
        using GameRun run = GameRun.Returning(() => SaveLoad.SaveEnergy(0, DateTime.Now));
        // Only the refill row can afford the 50 flowers; the other rows get 49, so the shop row
        // reaches its not-enough message.
        Purse.AddSoftCurrency(choice == "refill" ? 50 : 49);
        PersistantData.LevelDataToPlay = Player.GameData.Levels.GetLevelData(1);
        Globals.GameGlobals.ui_managerMenu.StartLevel();
        // Holding left after take-off crashes the character; the crash with no energy slows time
        // to 0.01 and offers the refill.
        run.Do("frames 290", "key LeftArrow down", "frames 100", "key LeftArrow up", "frames 150");
        Assert.Equal(GameManager.GameStates.Crashed, GameManager.gameManager.getGameState);
        Assert.Equal(0.01f, Time.timeScale);
        Assert.Equal("Refill!", Text("ConfirmText"));

        run.Do(choice == "cancel" ? "click CancelBtn" : "click ConfirmBtn", "frames 40");
        if (choice == "refill")
        {
            // The refill fills to 5 and the retry then spends one, leaving 4. Time runs normally
            // again, and PreGame means the level has restarted.
            Assert.Equal(4, Energy._currentEnergy);
            Assert.Equal(0, Purse.Softcurreny_Amount);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(GameManager.GameStates.PreGame, GameManager.gameManager.getGameState);
            Assert.DoesNotContain("ConfirmPanel", run.Show());
            // The retry is paid for once: a later refill gives the energy and leaves the level be.
            Energy.RechargeAll();
            Assert.Equal(5, Energy._currentEnergy);
            return;
        }
        if (choice == "cancel")
        {
            // Cancelling leaves the game paused, and a later refill only adds energy without
            // resuming it.
            Assert.Equal(GameManager.GameStates.Pause, GameManager.gameManager.getGameState);
            Energy.RechargeAll();
            Assert.Equal(GameManager.GameStates.Pause, GameManager.gameManager.getGameState);
            Assert.Equal(5, Energy._currentEnergy);
            return;
        }
        // With 49 flowers the confirm leads to the shop offer. Cancelling that restores normal
        // time and returns to the main menu with energy still 0.
        Assert.Equal("Not enough flowers! Get more in the shop?", Text("ConfirmMessage"));
        run.Do("click CancelBtn", "frames 40");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Globals.GameGlobals._MainMenuObject.activeSelf);
        Assert.Equal(0, Energy._currentEnergy);
    }

    [Fact]
    public void TheDialogShowsItsMessageAndClosesByItselfOrWhenAsked()
    {
        using GameRun run = GameRun.Returning();
        UI_Dialog dialog = Singleton<UI_Dialog>.Instance;
        // The traced timeline is: revealed by 60 frames, still open at 300, gone by 460.
        dialog.OpenDialog(null, "Hello pilots");
        run.Do("frames 60");
        Assert.Contains("DialogText \"Hello pilots\"", run.Show());
        Assert.True(dialog.DialogIsActive());
        // Two seconds of reveal, then it closes by itself after four more.
        run.Do("frames 240");
        Assert.True(dialog.DialogIsActive());
        run.Do("frames 160");
        Assert.DoesNotContain("DialogPanel", run.Show());

        // Asked to close early, it still stays its two seconds past the reveal.
        dialog.OpenDialog(null, "Again");
        run.Do("frames 10");
        dialog.CloseDialog();
        run.Do("frames 30");
        Assert.True(dialog.DialogIsActive());
        // A message that comes while it fades out is shown in full.
        for (int i = 0; i < 600 && dialog.group.alpha == 1f; i++) run.Do("frames 1");
        dialog.OpenDialog(null, "Next");
        run.Do("frames 60");
        Assert.Contains("DialogText \"Next\"", run.Show());
        Assert.Equal(1f, dialog.group.alpha);

        // Without progress by time it waits until asked, then closes at once.
        dialog.ProgressWithTime = false;
        dialog.OpenDialog(null, "Stay");
        run.Do("frames 600");
        Assert.True(dialog.DialogIsActive());
        dialog.CloseDialog();
        // Without progress by time, CloseDialog takes effect within the call itself; no frames run
        // before the check.
        Assert.False(dialog.DialogIsActive());
        Assert.DoesNotContain("DialogPanel", run.Show());
    }

    [Fact]
    public void TheModalConfirmPanelAsksRunsTheChosenActionAndCloses()
    {
        using GameRun run = GameRun.Returning();
        // The panel starts hidden, so it is absent from the shown UI.
        ModalConfirmPanel modal = ModalConfirmPanel.Instance();
        Assert.DoesNotContain("ModalPanel", run.Show());

        int yes = 0, no = 0;
        // Each button runs only its own action. After No, PanelBG sits at -2000, the same place
        // the runner's map shows as ModalPanel moved 0,-2000.
        modal.NewChoice(new EventButtonDetails { buttonTitle = "Fly!", action = () => yes++ },
            new EventButtonDetails { buttonTitle = "Back", action = () => no++ }, "Fly in the Endless lands?");
        run.Do("frames 40");
        string asked = run.Show();
        Assert.Contains("ModalQuestion \"Fly in the Endless lands?\"", asked);
        Assert.Contains("ModalYesText \"Fly!\"", asked);
        Assert.Contains("ModalNoText \"Back\"", asked);
        Assert.Equal(0f, modal.PanelBG.transform.localPosition.y);

        run.Do("click ModalNo", "frames 40");
        Assert.Equal((0, 1), (yes, no));
        Assert.Equal(-2000f, modal.PanelBG.transform.localPosition.y);

        // With only a yes choice the No button is not shown, and Yes still moves the panel away.
        modal.NewChoice(new EventButtonDetails { action = () => yes++ }, "Only yes");
        run.Do("frames 40");
        Assert.DoesNotContain("ModalNo", run.Show());
        run.Do("click ModalYes", "frames 40");
        Assert.Equal((1, 1), (yes, no));
        Assert.Equal(-2000f, modal.PanelBG.transform.localPosition.y);
    }
}
