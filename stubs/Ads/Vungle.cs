// Stand-in for the Vungle SDK: an ad is available after init and plays to the end; playAdWithOptions
// answers on the next frame through onAdFinishedEvent. Nothing is paid.
using System;
using System.Collections.Generic;
using UnityEngine.Advertisements;

public enum VungleAdOrientation { AutoRotate }

public class AdFinishedEventArgs
{
    public bool IsCompletedView { get; internal set; }
}

public static class Vungle
{
    public static event Action<AdFinishedEventArgs> onAdFinishedEvent;

    static bool inited;

    /// A test may set no_fill: no ad is ready.
    public static bool no_fill;

    public static void init(string android_app_id, string ios_app_id, string windows_app_id = "") { inited = true; }

    public static bool isAdvertAvailable() { return inited && !no_fill; }

    public static void playAdWithOptions(Dictionary<string, object> options)
    {
        if (!inited) return;
        var args = new AdFinishedEventArgs { IsCompletedView = true };
        UnityEngine.Engine.later(() => onAdFinishedEvent?.Invoke(args));
    }

    // Pausing the app pauses nothing here: the ad ends on the next frame.
    public static void onPause() { }
    public static void onResume() { }
}
