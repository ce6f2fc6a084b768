// Stand-in for the ad network's client (UnityEngine.Advertisements). No ad is fetched or shown: it
// prints that an ad was shown and answers with the viewer's result, which a test may set. Not the
// ad network's code.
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
        // How the viewer ends the next ad.
        public static ShowResult result = ShowResult.Finished;

        public static bool IsReady() { return true; }

        public static void Show() { Console.WriteLine("Advertisement: an ad is shown"); }

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("Advertisement: a rewarded ad is shown, " + result);
            if (options.resultCallback != null) options.resultCallback(result);
        }
    }
}
