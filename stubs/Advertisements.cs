// Stand-in for Unity Ads (UnityEngine.Advertisements), the ad service: supported, the placement is
// ready after Initialize, and Show hands its result to resultCallback at once: Finished unless a test
// has set another result.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public enum PlacementState { Ready, NotAvailable }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static bool s_Initialized;

        /// <summary>The stand-in's own setting for tests: the result the next videos report.</summary>
        public static ShowResult TestResult { get; set; } = ShowResult.Finished;

        public static bool isSupported => true;

        public static void Initialize(string gameId) { s_Initialized = true; }

        public static PlacementState GetPlacementState(string placementId) => s_Initialized ? PlacementState.Ready : PlacementState.NotAvailable;

        public static bool IsReady(string placementId) => s_Initialized;

        public static void Show(string placementId, ShowOptions options) => options.resultCallback?.Invoke(TestResult);

        internal static void Clear()
        {
            s_Initialized = false;
            TestResult = ShowResult.Finished;
        }
    }
}
