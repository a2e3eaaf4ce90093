/*
 * Persistent singleton that connects to the game service, opens leaderboards, submits level times
 * and runs Unity Ads video ads with their gating rules. Score submission stores the leaderboard id
 * and the converted time in fields, so SubmitTestScore can send them later. That happens at once,
 * or from the connected event after a reconnect. An ad request sets status flags and polls for
 * readiness in a coroutine, and HandleShowResult settles the flags, fires OnAdvertisementFinished
 * and then drops its listeners. ShouldShowAd decides from currency, play time and session counters
 * whether an ad is due, and CheckIfAdFree turns ads off while a saved ad-free moment lies in the
 * future.
 */
using System.Collections;
using SA.Common.Pattern;
using UnityEngine;
using UnityEngine.Advertisements;

public class SocialManager : Singleton<SocialManager>
{
    public delegate void AdvertisementFinished();
    /// <summary>
    /// Listeners are cleared after every ad result, so a caller must subscribe again before each ad
    /// it waits on.
    /// </summary>
    public event AdvertisementFinished OnAdvertisementFinished;

    private string leaderboard;
    /// <summary>
    /// Score in milliseconds waiting to be sent by SubmitTestScore, paired with the id held in
    /// leaderboard.
    /// </summary>
    private long timeScore;

    // ADS RELATED
    public bool TriedtoConnect;
    /// <summary>
    /// While true, ShouldShowAd returns false; only CheckIfAdFree sets it in this class, and
    /// nothing here sets it back to false.
    /// </summary>
    public bool _disableAds;
    public int AdsShown;
    public bool IsShowingAd;
    /// <summary>
    /// Becomes true when an ad finishes, when a short ad is skipped, or when no ad becomes ready; a
    /// failed show or a skipped rewarded ad leaves it unchanged.
    /// </summary>
    public bool IsFinishedShowingAd;
    public string WhatWentWrong;
    bool _isShort;
    /// <summary>
    /// Placement id passed to Advertisement; ShowRewardedAd sets it before the coroutine reads it.
    /// </summary>
    string _videoToWatch;
    public ShowResult lastShowResult;

    GameplayData _gameplayData;

    // SAVE / LOAD

    public long _savedAdFreeMoment;

    public SocialManager()
    {
        leaderboard = string.Empty;
        WhatWentWrong = string.Empty;
        _videoToWatch = "rewardedVideo";
        // Ticks of DateTime.MinValue, so with nothing saved the ad-free moment is already past and
        // ads stay enabled.
        _savedAdFreeMoment = System.DateTime.MinValue.Ticks;
    }

    void Awake()
    {
        // Keeps the object alive across scene loads, so the connection flag and ad counters
        // persist.
        DontDestroyOnLoad(transform.gameObject);
        TriedtoConnect = false;
    }
    public void SocialConnect()
    {
        print("try to connect");
        // Handlers are added and Connect is called only while not connected; TriedtoConnect then
        // lets leaderboard and score calls go ahead before the connection completes.
        if (Singleton<UM_GameServiceManager>.Instance.ConnectionSate != UM_ConnectionState.CONNECTED)
        {
            UM_GameServiceManager.OnPlayerConnected += SocialManager.Instance.OnPlayerConnected;
            UM_GameServiceManager.OnPlayerDisconnected += SocialManager.Instance.OnPlayerDisconnected;
            Singleton<UM_GameServiceManager>.Instance.Connect();
            TriedtoConnect = true;
        }
    }

    private void OnDisable()
    {
        UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
        UM_GameServiceManager.OnPlayerDisconnected -= OnPlayerDisconnected;
    }

    public void OnPlayerConnected()
    {
        print("connected player");
    }

    void OnPlayerDisconnected()
    {
        print("Dis-connected player");
    }

    public void ConnectPlayer()
    {
        Singleton<UM_GameServiceManager>.Instance.Connect();
    }

    public void DisconnectPlayer()
    {
        Singleton<UM_GameServiceManager>.Instance.Disconnect();
    }

    public void ShowLeaderboards()
    {
        // Starts a connection only if none was tried; the leaderboard UI is requested either way.
        if (Singleton<UM_GameServiceManager>.Instance.ConnectionSate != UM_ConnectionState.CONNECTED && !TriedtoConnect)
        {
            SocialConnect();
        }
        Singleton<UM_GameServiceManager>.Instance.ShowLeaderBoardsUI();
    }

    public void ShowLeaderboardLevel(int _level = -1)
    {
        if (Singleton<UM_GameServiceManager>.Instance.ConnectionSate != UM_ConnectionState.CONNECTED)
        {
            SocialConnect();
        }
        // With the default -1 the id from the last call or the last submitted score is reused;
        // otherwise it is built from the level, e.g. 3 gives "Time: Level 3".
        if (_level != -1)
        {
            this.leaderboard = "Time: Level " + _level;
        }
        this.ShowLeaderboard(this.leaderboard);
    }

    public void ShowLeaderboard(string id)
    {
        if (Singleton<UM_GameServiceManager>.Instance.ConnectionSate != UM_ConnectionState.CONNECTED && !TriedtoConnect)
        {
            Debug.LogError("Please connect!");
            return;
        }
        Singleton<UM_GameServiceManager>.Instance.ShowLeaderBoardUI(id);
    }

    public void SubmitScore(int lvl, float time)
    {
        if (Singleton<UM_GameServiceManager>.Instance.ConnectionSate != UM_ConnectionState.CONNECTED && !TriedtoConnect)
        {
            Debug.LogError("Please connect!");
            return;
        }

        System.TimeSpan intervel = new System.TimeSpan();

        // iPhone divides the time by ten and Android takes it as seconds, so 12.5 becomes 1250 ms
        // on iPhone and 12500 ms on Android; on any other platform the interval stays zero and 0
        // is sent.
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                intervel = System.TimeSpan.FromSeconds(time / 10.0f);
                break;
            case RuntimePlatform.Android:
                intervel = System.TimeSpan.FromSeconds(time);
                break;
        }

        timeScore = (long)intervel.TotalMilliseconds;

        leaderboard = "Time: Level " + lvl;

        // When disconnected after a connection was tried, the submit waits for the connected
        // event and tries to connect again.
        if (Singleton<UM_GameServiceManager>.Instance.ConnectionSate != UM_ConnectionState.CONNECTED)
        {
            if (TriedtoConnect)
            {
                UM_GameServiceManager.OnPlayerConnected += SubmitTestScore;
                ConnectPlayer();
            }
        }
        else
        {
            SubmitTestScore();
        }
    }

    public void SubmitTestScore()
    {
        Singleton<UM_GameServiceManager>.Instance.SubmitScore(leaderboard, timeScore);
        // Unsubscribes itself, so a score queued by SubmitScore is sent only on the first
        // connection after it.
        UM_GameServiceManager.OnPlayerConnected -= SubmitTestScore;
    }

    void HandleReward(string name, int amount)
    {
    }

    public void ShowRewardedAd(bool _short = false)
    {
        _isShort = _short;
        IsShowingAd = true;
        IsFinishedShowingAd = false;
        // Session and last-play counters change on request, before it is known whether an ad will
        // load.
        PersistantData.AdWatchedLastPlay = true;
        PersistantData.AdsWatchedThisSession++;

        if (_short == false)
        {
            _videoToWatch = "rewardedVideo";
            StartCoroutine(ShowAdWhenReady());
        }
        else
        {
            _videoToWatch = "video";
            StartCoroutine(ShowAdWhenReady());
        }
    }

    public IEnumerator ShowAdWhenReady()
    {
        float timer = 0;
        // Polls every 0.1 s and gives up after about ten polls, roughly one second.
        while (!Advertisement.IsReady(_videoToWatch) && timer < 1)
        {
            timer += 0.1f;
            yield return new WaitForSeconds(0.1f);
        }

        if (Advertisement.IsReady(_videoToWatch))
        {
            AdsShown++;
            SaveLoad.AD_Count++;
            SaveLoad.AD_watchMoment.Add(Time.time);
            WhatWentWrong = "shwoing video";
            // HandleShowResult runs when the ad closes and settles the flags set in
            // ShowRewardedAd.
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show(_videoToWatch, options);
        }
        else
        {
            IsFinishedShowingAd = true;
            SomethingWentWrongPopup("Could not load an ad : Is Initialized : " + Advertisement.isInitialized);
        }        
    }

    void SomethingWentWrongPopup(string text)
    {
        IsShowingAd = false;
        WhatWentWrong = text;
    }

    void HandleShowResult(ShowResult result)
    {
        lastShowResult = result;
        switch (result)
        {
            // A finished ad of either kind fires the listeners; AdComplete gets true for the
            // rewarded placement.
            case ShowResult.Finished:
                {
                    if (OnAdvertisementFinished != null)
                    {
                        OnAdvertisementFinished();
                    }
                    IsFinishedShowingAd = true;
                }
                UnityEngine.Analytics.Experimental.AnalyticsEvent.AdComplete(!_isShort);
                break;
            case ShowResult.Skipped:
                {
                    // A skipped short ad counts as finished, while a skipped rewarded ad fires
                    // nothing.
                    if (_isShort)
                    {
                        if (OnAdvertisementFinished != null)
                        {
                            OnAdvertisementFinished();
                        }

                        Debug.Log("The ad was successfully shown.");
                        IsFinishedShowingAd = true;
                    }
                }
                UnityEngine.Analytics.Experimental.AnalyticsEvent.AdSkip(!_isShort);
                break;
            case ShowResult.Failed:
                SomethingWentWrongPopup("Could not load Ad : Is Initialized : " + Advertisement.isInitialized);
                break;
        }

        // Runs for every result, so listeners never carry over to the next ad.
        OnAdvertisementFinished = null;
        IsShowingAd = false;
    }

    public bool ShouldShowAd()
    {
        if (_disableAds)
        {
            return false;
        }

        if (_gameplayData == null)
        {
            _gameplayData = Resources.Load("GameplayData") as GameplayData;
        }

        bool showAd = false;

        // An ad is due only when all four checks pass and the random draw clears the chance; the
        // counter since the last ad grows only when the first two pass and the third fails.
        if (Globals.GameGlobals.ui_perm.ui_currency.Hardcurreny_Amount > _gameplayData.StarsBeforeAdsAreShown)
        {
            if (Time.time > _gameplayData.TimeBeforeAdsAreShown)
            {
                if (PersistantData.TimesSinceAdWatched >= _gameplayData.TimesBetweenAdShow)
                {
                    if (PersistantData.AdsWatchedThisSession < _gameplayData.MaxAdsPerSession)
                    {
                        // With int bounds Random.Range returns 0 to 99, so with AdChancePer100 at
                        // 30 the draws 31 to 99 show an ad, 69 chances in 100.
                        float randomChance = UnityEngine.Random.Range(0, 100);
                        if (randomChance > _gameplayData.AdChancePer100)
                        {
                            showAd = true;
                            PersistantData.TimesSinceAdWatched = 0;
                            PersistantData.AdWatchedLastPlay = true;
                        }
                    }
                }
                else
                {
                    PersistantData.TimesSinceAdWatched++;
                    PersistantData.AdWatchedLastPlay = false;
                }
            }
        }


        return showAd;

    }

    void LoadAdFreeMoment()
    {
        // The ES2 key joins the save path with a tag, so the value is stored as a tagged entry in
        // that save file.
        string adFreeKey = SaveLoad.GetPath() + "?tag=" + "adFreeMoment";

        if (ES2.Exists(adFreeKey))
        {
            _savedAdFreeMoment = ES2.Load<long>(adFreeKey);
        }
    }

    void CheckIfAdFree()
    {
        LoadAdFreeMoment();
        // Ads turn off only while the saved moment is later than the current local time; an
        // earlier or missing moment leaves _disableAds as it was.
        if (_savedAdFreeMoment < System.DateTime.Now.Ticks)
        {
            return;
        }
        _disableAds = true;
    }
}
