// Stand-in for UnityEngine.Advertisements (Unity Ads): no ad is ever ready and Show answers
// Failed at once. Only a test's call to StandInAds.FinishNextAd() / SkipNextAd() readies the next ad.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool isInitialized { get { return StandInAds.initialized; } }

        public static void Initialize(string gameId, bool testMode = false) { StandInAds.initialized = true; }

        public static bool IsReady(string placementId) { return StandInAds.next != null; }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = StandInAds.next ?? ShowResult.Failed;
            StandInAds.next = null;
            Debug.Log("Ad " + placementId + ": " + result);
            if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(result);
        }
    }

    public static class StandInAds
    {
        internal static bool initialized;
        internal static ShowResult? next;

        static StandInAds() { PlayerLoop.OnReset += () => { initialized = false; next = null; }; }

        /// <summary>Stand-in only, for tests: the next ad is ready and plays to the end (Finished).</summary>
        public static void FinishNextAd() { next = ShowResult.Finished; }

        /// <summary>Stand-in only, for tests: the next ad is ready and the player skips it (Skipped).</summary>
        public static void SkipNextAd() { next = ShowResult.Skipped; }
    }
}
