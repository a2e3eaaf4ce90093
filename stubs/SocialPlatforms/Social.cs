// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms (Unity's social API): the
// local user is never signed in, so reports and score loads answer false and the UI is only logged.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface IScore
    {
        long value { get; set; }
    }

    public interface ILeaderboard
    {
        string id { get; set; }
        IScore[] scores { get; }
        void LoadScores(Action<bool> callback);
    }

    class Leaderboard : ILeaderboard
    {
        public string id { get; set; }
        public IScore[] scores { get; private set; } = new IScore[0];
        public void LoadScores(Action<bool> callback)
        {
            Debug.Log("Leaderboard " + id + ": not signed in, no scores");
            if (callback != null) callback(false);
        }
    }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    public static class Social
    {
        public static ILeaderboard CreateLeaderboard() { return new Leaderboard(); }

        public static void ShowLeaderboardUI() { Debug.Log("Social.ShowLeaderboardUI: not signed in"); }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("Social.ReportScore " + score + " on " + board + ": not signed in");
            if (callback != null) callback(false);
        }
    }
}
