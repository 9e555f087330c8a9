// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad network; an ad "plays" and its result comes
// on a later frame, as a real ad ends. The result is Finished unless a test sets another.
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
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        private static bool initialized;

        public static ShowResult NextResult = ShowResult.Finished;

        public static bool isSupported { get { return true; } }

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
        }

        public static bool IsReady(string placementId)
        {
            return initialized;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Ad '" + placementId + "' is playing");
            ShowResult result = NextResult;
            Engine.Later(() =>
            {
                Debug.Log("Ad '" + placementId + "' ended: " + result);
                if (options != null && options.resultCallback != null)
                {
                    options.resultCallback(result);
                }
            });
        }

        public static void Reset()
        {
            initialized = false;
            NextResult = ShowResult.Finished;
        }
    }
}
