// Stand-in for the Unity Ads service, not the service: no ad is fetched or shown. Once initialized every
// placement is ready; a rewarded ad answers its callback at once with Finished, or with the result that
// the setting UNITY_ADS_RESULT names (Skipped, Failed); an ad without a callback is only printed.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool initialized;

        public static void Initialize(string gameId) { initialized = true; }

        public static bool IsReady(string placementId) { return initialized; }

        public static void Show(string placementId)
        {
            Console.WriteLine("[Ads] " + placementId + " shown");
        }

        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result;
            if (!Enum.TryParse(System.Environment.GetEnvironmentVariable("UNITY_ADS_RESULT"), out result))
                result = ShowResult.Finished;
            Console.WriteLine("[Ads] " + placementId + " shown: " + result);
            options.resultCallback(result);
        }
    }
}
