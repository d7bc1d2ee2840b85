// Plain stand-in for Unity Ads (UnityEngine.Advertisements): one rewarded video is ready from
// launch; showing it plays to the end and reports Finished; the next is ready 30 s of game time later.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }
    public class ShowOptions { public Action<ShowResult> resultCallback; }

    public static class Advertisement
    {
        static float readyAt;
        public static bool IsReady(string placementId) { return Time.time >= readyAt; }
        public static void Show(string placementId, ShowOptions options)
        {
            if (!IsReady(placementId)) { options?.resultCallback?.Invoke(ShowResult.Failed); return; }
            Console.WriteLine("ad: Unity Ads rewarded video " + placementId);
            readyAt = Time.time + 30;
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
