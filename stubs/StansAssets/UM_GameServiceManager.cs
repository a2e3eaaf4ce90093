// Stand-in for UM_GameServiceManager (Stan's Assets Ultimate Mobile game services): Connect never
// signs in unless a test called StandInGameServices.SignInOnNextConnect(); the UI is only logged.
using System;
using System.Collections.Generic;
using SA.Common.Pattern;
using UnityEngine;

public enum UM_ConnectionState { UNDEFINED, CONNECTING, CONNECTED, DISCONNECTED }

public class UM_GameServiceManager : Singleton<UM_GameServiceManager>
{
    public static event Action OnPlayerConnected = delegate { };
    public static event Action OnPlayerDisconnected = delegate { };

    static UM_GameServiceManager()
    {
        PlayerLoop.OnReset += () => { OnPlayerConnected = delegate { }; OnPlayerDisconnected = delegate { }; };
    }

    UM_ConnectionState _ConnectionSate = UM_ConnectionState.UNDEFINED;
    public UM_ConnectionState ConnectionSate { get { return _ConnectionSate; } }

    public void Connect()
    {
        if (_ConnectionSate == UM_ConnectionState.CONNECTED) return;
        // A successful connect spends the flag, so after Disconnect the next Connect fails again
        // unless SignInOnNextConnect is called anew.
        if (StandInGameServices.signInNext)
        {
            StandInGameServices.signInNext = false;
            _ConnectionSate = UM_ConnectionState.CONNECTED;
            OnPlayerConnected();
            return;
        }
        Debug.Log("UM_GameServiceManager.Connect: not signed in");
        _ConnectionSate = UM_ConnectionState.DISCONNECTED;
        OnPlayerDisconnected();
    }

    public void Disconnect()
    {
        if (_ConnectionSate != UM_ConnectionState.CONNECTED) return;
        _ConnectionSate = UM_ConnectionState.DISCONNECTED;
        OnPlayerDisconnected();
    }

    public void ShowLeaderBoardsUI() { Debug.Log("UM_GameServiceManager.ShowLeaderBoardsUI (" + _ConnectionSate + ")"); }

    public void ShowLeaderBoardUI(string leaderboardId) { Debug.Log("UM_GameServiceManager.ShowLeaderBoardUI " + leaderboardId + " (" + _ConnectionSate + ")"); }

    public void SubmitScore(string leaderboardId, long score)
    {
        if (_ConnectionSate != UM_ConnectionState.CONNECTED) { Debug.Log("UM_GameServiceManager.SubmitScore: not connected"); return; }
        // Scores are only recorded in this list here, where the real manager posts them to the
        // platform's leaderboard service.
        StandInGameServices.SubmittedScores.Add(new KeyValuePair<string, long>(leaderboardId, score));
    }
}

public static class StandInGameServices
{
    internal static bool signInNext;

    /// <summary>Stand-in only, for tests: scores submitted while connected, as (leaderboard id, score).</summary>
    public static readonly List<KeyValuePair<string, long>> SubmittedScores = new List<KeyValuePair<string, long>>();

    static StandInGameServices() { PlayerLoop.OnReset += () => { signInNext = false; SubmittedScores.Clear(); }; }

    /// <summary>Stand-in only, for tests: the next UM_GameServiceManager.Connect() signs the player in.</summary>
    public static void SignInOnNextConnect() { signInNext = true; }
}
