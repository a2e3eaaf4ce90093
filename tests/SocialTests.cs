/*
 * Tests the game's use of online services: signing in, posting scores to leaderboards, and the
 * gates that decide when an ad shows. It also covers the leaderboard panel and the reminder
 * notifications. StandInGameServices, StandInNotifications and StandInAds record what the game
 * sent, and can be told beforehand how the next sign-in or ad ends. Logged captures what the game
 * writes to Console.Error, and PlayerLoop.Errors collects the errors it reports. AdGates writes
 * the values every ad rule reads, so each ad test changes one gate from a passing baseline.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>
/// Signing in, leaderboards and scores, when an ad is shown, the leaderboard panel and
/// the reminders.
/// </summary>
public class SocialTests
{
    static SocialManager Social { get { return Singleton<SocialManager>.Instance; } }
    static UM_ConnectionState Connection { get { return Singleton<UM_GameServiceManager>.Instance.ConnectionSate; } }

    /// <summary>What the game logs while the action runs.</summary>
    static string Logged(Action action)
    {
        // Console.Error is swapped for a StringWriter and restored in finally, so a throwing
        // action cannot leave the log redirected.
        TextWriter error = Console.Error;
        StringWriter log = new StringWriter();
        Console.SetError(log);
        try { action(); }
        finally { Console.SetError(error); }
        return log.ToString();
    }

    [Fact]
    public void TheMenuTriesToSignInAndSchedulesTheTwoReminders()
    {
        using GameRun run = GameRun.Returning();
        // With no sign-in queued, the menu's connect attempt leaves the player disconnected. The
        // two reminders are set for 86400 and 172800 seconds, that is one and two days.
        Assert.True(Social.TriedtoConnect);
        Assert.Equal(UM_ConnectionState.DISCONNECTED, Connection);
        Assert.Equal(new[] { 86400, 172800 }, StandInNotifications.Scheduled.Select(n => n.seconds));
        Assert.All(StandInNotifications.Scheduled, n => Assert.Equal("Still Here...", n.title));
    }

    /// <summary>
    /// The rows trace as follows. Signed in, 12.5 seconds goes to Time: Level 3 as 12500 ms. Signed
    /// out after a connect was tried, nothing is sent and nothing is reported. Signed out with no
    /// connect tried, nothing is sent and Please connect! is reported.
    /// </summary>
    [Theory]
    [InlineData(true, true, "Time: Level 3", 12500L, "")]
    [InlineData(false, true, null, 0L, "")]
    [InlineData(false, false, null, 0L, "Please connect!")]
    public void ScoresGoInAsMillisecondsOnlyWhenSignedIn(bool signIn, bool tried, string board, long score, string error)
    {
        using GameRun run = GameRun.Returning(beforeMenu: () => { if (signIn) StandInGameServices.SignInOnNextConnect(); });
        Assert.Equal(signIn ? UM_ConnectionState.CONNECTED : UM_ConnectionState.DISCONNECTED, Connection);
        Social.TriedtoConnect = tried;
        Social.SubmitScore(3, 12.5f);
        Assert.Equal(board == null ? 0 : 1, StandInGameServices.SubmittedScores.Count);
        if (board != null) Assert.Equal((board, score), (StandInGameServices.SubmittedScores[0].Key, StandInGameServices.SubmittedScores[0].Value));
        Assert.Equal(error, string.Join("", PlayerLoop.Errors));
    }

    [Fact]
    public void AScoreSentWhileSignedOutGoesInWhenTheRetriedSignInSucceeds()
    {
        using GameRun run = GameRun.Returning();
        Assert.Equal(UM_ConnectionState.DISCONNECTED, Connection);
        // The sign-in is queued only after the menu failed to connect, so the score going in shows
        // SubmitScore connects again and then sends it.
        StandInGameServices.SignInOnNextConnect();
        Social.SubmitScore(3, 12.5f);
        Assert.Equal(new[] { ("Time: Level 3", 12500L) }, StandInGameServices.SubmittedScores.Select(s => (s.Key, s.Value)));
    }

    /// <summary>
    /// A finished time trial's new best time goes to the level's board for a signed-in player.
    /// </summary>
    [Fact]
    public void AFinishedTimeTrialsBestTimeGoesToTheLevelsBoard()
    {
        using GameRun run = GameRun.Returning(beforeMenu: StandInGameServices.SignInOnNextConnect);
        // Level 1 played here posts to the Time: Level 2 board. The value is the saved best time
        // truncated to whole milliseconds.
        QuestTests.Play(run, 1, QuestType.TimeTrial);
        Pip_QuestItem[] balloons = Pip_QuestController.Instance.GetActiveItemHolder().questItemsList;
        // A short tap takes off; each balloon is then flown to until collected, and the last one
        // ends the level.
        run.Do("key RightArrow down", "frames 4", "key RightArrow up");
        foreach (Pip_QuestItem b in balloons) QuestTests.FlyTo(run, b.transform.position, () => b._isCollected);
        Assert.Equal(GameManager.GameStates.GameEnd, GameManager.gameManager.getGameState);
        long ms = (long)TimeSpan.FromSeconds(SaveLoad.GetBestTime(1)).TotalMilliseconds;
        Assert.True(ms > 0);
        Assert.Equal(new[] { ("Time: Level 2", ms) }, StandInGameServices.SubmittedScores.Select(s => (s.Key, s.Value)));
        Assert.Empty(PlayerLoop.Errors);
    }

    [Fact]
    public void LeaderboardsOpenByLevelNameOnceAConnectionWasTried()
    {
        using GameRun run = GameRun.Returning();
        // The call without a level opens the same Level 3 board here.
        string log = Logged(() => Social.ShowLeaderboardLevel(3));
        Assert.Contains("ShowLeaderBoardUI Time: Level 3", log);
        log = Logged(() => Social.ShowLeaderboardLevel());
        Assert.Contains("ShowLeaderBoardUI Time: Level 3", log);

        Social.TriedtoConnect = false;
        log = Logged(() => Social.ShowLeaderboard("Time: Level 1"));
        Assert.DoesNotContain("ShowLeaderBoardUI", log);
        Assert.Contains("Please connect!", PlayerLoop.Errors);
    }

    [Fact]
    public void TheLeaderboardSampleShowsTheBoardEvenWhenTheReportFails()
    {
        using GameRun run = GameRun.Returning();
        // The report fails without a connection, yet the log still shows the board being loaded,
        // with 0 scores received.
        string log = Logged(() => GameRun.Find<LeaderboardManager>().ReportScore(1234));
        Assert.Contains("Received 0 scores", log);
    }

    /// <summary>Sets the gates of the ad rules; the time gate is opened by the data.</summary>
    static void AdGates(int stars, int playsSinceAd, int adsThisSession, int chance)
    {
        // Zero play time opens the time gate; stars are given as hard currency.
        Player.GameData.Gameplay.TimeBeforeAdsAreShown = 0f;
        Player.GameData.Gameplay.AdChancePer100 = chance;
        Globals.GameGlobals.ui_perm.ui_currency.AddHardCurrency(stars);
        PersistantData.TimesSinceAdWatched = playsSinceAd;
        PersistantData.AdsWatchedThisSession = adsThisSession;
    }

    /// <summary>
    /// The baseline row (11 stars, 3 plays since the last ad, 0 ads this session, chance -1) makes
    /// an ad due and resets the plays counter to 0. Each other row changes one gate: 10 stars, 2
    /// plays, 5 session ads or a chance of 99. Each of those fails and leaves the counter at 3.
    /// </summary>
    [Theory]
    [InlineData(11, 3, 0, -1, true, 0)]
    [InlineData(10, 3, 0, -1, false, 3)]
    [InlineData(11, 2, 0, -1, false, 3)]
    [InlineData(11, 3, 5, -1, false, 3)]
    [InlineData(11, 3, 0, 99, false, 3)]
    public void AnAdIsDueOnlyWhenEveryGatePasses(int stars, int playsSinceAd, int adsThisSession, int chance, bool due, int playsAfter)
    {
        using GameRun run = GameRun.Returning();
        AdGates(stars, playsSinceAd, adsThisSession, chance);
        Assert.Equal(due, Social.ShouldShowAd());
        Assert.Equal(playsAfter, PersistantData.TimesSinceAdWatched);
    }

    [Fact]
    public void NoAdBeforeThePlayTimeOrWhileAdsAreDisabled()
    {
        using GameRun run = GameRun.Returning();
        AdGates(11, 3, 0, -1);
        // A play-time gate of 300 seconds or _disableAds each blocks the ad, and neither resets
        // the plays counter.
        Player.GameData.Gameplay.TimeBeforeAdsAreShown = 300f;
        Assert.False(Social.ShouldShowAd());
        Player.GameData.Gameplay.TimeBeforeAdsAreShown = 0f;
        Social._disableAds = true;
        Assert.False(Social.ShouldShowAd());
        Assert.Equal(3, PersistantData.TimesSinceAdWatched);
    }

    [Theory]
    [InlineData("finish", true)]
    [InlineData("skip", true)]
    [InlineData("none", false)]
    public void ADueAdPlaysBeforeTheLevelAndASkipStillStartsIt(string ad, bool started)
    {
        using GameRun run = GameRun.Returning();
        AdGates(11, 3, 0, -1);
        if (ad == "finish") StandInAds.FinishNextAd();
        if (ad == "skip") StandInAds.SkipNextAd();
        PersistantData.LevelDataToPlay = Player.GameData.Levels.GetLevelData(1);
        GameRun.Find<UI_StageInfo>().Play();
        run.Do("frames 90");
        // An ad is counted for the session in every row, even with none queued. The energy display
        // fades to 0 only when the level started.
        Assert.Equal(1, PersistantData.AdsWatchedThisSession);
        Assert.Equal(started ? 0f : 1f, GameRun.Find<UI_Energy>()._canvasGroup.alpha);
    }

    /// <summary>
    /// The panel shows only the seconds within the minute and the milliseconds: 85.25 shows
    /// 25s:250, and 80 shows 20s:000. Beating the best (70 against 80) blanks the best time and
    /// shows the stamp. A best of -1 switches the header to Best and hides the best header.
    /// </summary>
    [Theory]
    [InlineData(85.25f, 80f, "Time", "25s:250", "20s:000", 0f)]
    [InlineData(70f, 80f, "Time", "10s:000", "", 1f)]
    [InlineData(75.5f, -1f, "Best", "15s:500", "", 0f)]
    public void TheLeaderboardPanelShowsTheTimeAndTheBest(float current, float best, string header, string time, string bestTime, float stamp)
    {
        using GameRun run = GameRun.Returning();
        UI_LeaderboardPanel panel = GameRun.Find<UI_LeaderboardPanel>();
        panel.SetData(current, best);
        panel.OpenPanel();
        run.Do("frames 120");
        Assert.Equal(1f, panel._mainCanvasGroup.alpha);
        Assert.Equal(header, panel._currentTimeHeader.text);
        Assert.Equal(time, panel._currentTime.text);
        Assert.Equal(bestTime, panel._bestTime.text);
        Assert.Equal(best > -1f, panel._bestTimeHeader.gameObject.activeSelf);
        Assert.Equal(stamp, panel._BestTimeStamp.color.a);
        Assert.Contains("LeaderboardsButton [button]", run.Show());
    }

    [Fact]
    public void AnUnsetTimeClosesTheLeaderboardPanel()
    {
        using GameRun run = GameRun.Returning();
        UI_LeaderboardPanel panel = GameRun.Find<UI_LeaderboardPanel>();
        // A current time of 20000 is taken as unset, so after 80 frames the panel is still
        // invisible and offers no leaderboards button.
        panel.SetData(20000f, 80f);
        panel.OpenPanel();
        run.Do("frames 80");
        Assert.Equal(0f, panel._mainCanvasGroup.alpha);
        Assert.DoesNotContain("LeaderboardsButton", run.Show());
    }
}
