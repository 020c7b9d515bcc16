// Stand-in for the AdColony SDK: a video is available in the zones given to Configure; ShowVideoAd
// plays it to the end, answering on the next frame through OnVideoStarted, OnVideoFinished and
// OnVideoFinishedWithInfo. Nothing is paid.
using System;
using UnityEngine.Advertisements;

public class AdColonyAd
{
    public string toString() { return "AdColonyAd shown=True"; }
}

public static class AdColony
{
    public static Action OnVideoStarted;
    public static Action<bool> OnVideoFinished;
    public static Action<AdColonyAd> OnVideoFinishedWithInfo;

    static string[] zones = new string[0];

    /// A test may set no_fill: no video is available.
    public static bool no_fill;

    public static void Configure(string app_version, string app_id, params string[] zone_ids) { zones = zone_ids; }

    public static bool IsVideoAvailable(string zone_id) { return !no_fill && Array.IndexOf(zones, zone_id) >= 0; }

    public static bool ShowVideoAd(string zone_id)
    {
        if (!IsVideoAvailable(zone_id)) return false;
        UnityEngine.Engine.later(() =>
        {
            OnVideoStarted?.Invoke();
            OnVideoFinished?.Invoke(true);
            OnVideoFinishedWithInfo?.Invoke(new AdColonyAd());
        });
        return true;
    }
}
