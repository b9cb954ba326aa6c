// Stand-in for Unity Ads (UnityEngine.Advertisements), an ad service that can't be had here: a video
// is always ready once initialised, and Show reports Finished one frame later.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed, Skipped, Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        private static bool _Initialized;

        public static bool isSupported => true;
        public static bool IsReady(string placementId) => _Initialized;

        public static void Initialize(string gameId, bool testMode)
        {
            _Initialized = true;
            Debug.Log("ads initialised: " + gameId);
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("video ad shown");
            Engine.nextFrame.Add(() => options.resultCallback(ShowResult.Finished));
        }
    }
}
