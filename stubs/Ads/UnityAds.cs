// Stand-in for Unity Ads (UnityEngine.Advertisements): a video is ready once initialized and plays
// to the end; Show reports the result to ShowOptions.resultCallback on the next frame. Nothing is paid.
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
        static bool initialized;

        public static void Initialize(string game_id, bool test_mode = false) { initialized = true; }

        /// A test may set no_fill: no video is ready.
        public static bool no_fill;

        public static bool IsReady(string placement_id = null) { return initialized && !no_fill; }

        /// Not ready, the video fails.
        public static void Show(string placement_id = null, ShowOptions options = null)
        {
            ShowResult result = initialized ? ShowResult.Finished : ShowResult.Failed;
            Engine.later(() => options?.resultCallback?.Invoke(result));
        }
    }
}
