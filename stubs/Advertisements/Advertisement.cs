// Stand-in for Unity Ads (UnityEngine.Advertisements): ready once initialized, and a shown ad finishes.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        private static bool initialized;

        public static void Initialize(string gameId)
        {
            initialized = true;
        }

        public static bool IsReady(string placementId)
        {
            return initialized;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            // Always reports Finished and shows nothing; Unity Ads can also report Skipped or
            // Failed.
            options.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
