// Stand-in for the Unity Ads service (UnityEngine.Advertisements): no video is played. An ad ends on the
// next frame with the outcome that the person at the keyboard chose for it (the example's `ad` command
// sets Advertisement.nextResult); with none chosen it ends Skipped. It grants nothing by itself.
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

        /// <summary>The outcome of the next ad shown; null ends it Skipped.</summary>
        public static ShowResult? nextResult;
        public static bool isShowing { get; private set; }

        internal static void Reset()
        {
            initialized = isShowing = false;
            nextResult = null;
        }

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
            Debug.Log("[Unity Ads] initialized for game " + gameId + (testMode ? " in test mode" : ""));
        }

        public static bool IsReady(string placementId) => initialized && !isShowing;

        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = nextResult ?? ShowResult.Skipped;
            nextResult = null;
            isShowing = true;
            Debug.Log("[Unity Ads] showing " + placementId + " (no video here); it ends " + result);
            EngineHost.Later(() =>
            {
                isShowing = false;
                options.resultCallback?.Invoke(result);
            });
        }
    }
}
