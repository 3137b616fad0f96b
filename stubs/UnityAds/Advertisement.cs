// Stand-in for Unity Ads (UnityEngine.Advertisements): a plain stand-in. An ad is always ready, and Show
// "plays" it at once: the result callback gets ShowResult.Finished (the viewer watched it to the end) at the
// start of the next frame, as the real ad's callback arrives later.
using System;
using UnityEngine.StandIn;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool IsReady() { return true; }

        public static void Show(ShowOptions options)
        {
            Player.Post(() => options?.resultCallback?.Invoke(ShowResult.Finished));
        }
    }
}
