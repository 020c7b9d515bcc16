/*
 * Wraps the AdColony plugin for a single ad zone. initialize stores the app and zone ids,
 * registers the video callbacks and configures the plugin for that one zone. show_video and
 * is_available query that zone. When a video finishes, the bool outcome is turned into a Unity Ads
 * ShowResult and passed to CVideoAdManager, so the rest of the game handles one result type.
 * initialize has to run before the other calls, because zone_string is empty until then.
 */
using UnityEngine;

public class CAdColonyManager : CSingletonMonobehaviour<CAdColonyManager> {

    #region

    string app_id = string.Empty;
    string zone_string = string.Empty;
	
    #endregion

    public void initialize() {
        app_id = "YOUR_ADCOLONY_APP_ID";
        zone_string = "YOUR_ADCOLONY_ZONE_ID";

        // Register our event delegates
        AdColony.OnVideoStarted = this.on_video_started;
        AdColony.OnVideoFinished = this.on_video_finished;
        AdColony.OnVideoFinishedWithInfo = this.on_video_finished_with_info;

        // Configure AdColony
        AdColony.Configure("1.0", app_id, new string[] { zone_string });
    }

    void on_video_started() {
        Debug.Log("[adcolony] Ad playing.");
    }

    // Event handler for when an ad finishes.
    void on_video_finished(bool ad_shown) {

        Debug.Log("[adcolony] Ad Finished. result : " + ad_shown);

        UnityEngine.Advertisements.ShowResult result;

        // Only Finished and Failed are produced here, so an ad closed early reaches
        // CVideoAdManager as Failed.
        if (ad_shown == true)
            result = UnityEngine.Advertisements.ShowResult.Finished;
        else
            result = UnityEngine.Advertisements.ShowResult.Failed;

        CSingletonMonobehaviour<CVideoAdManager>.Instance.on_ad_result(result);
    }

    // Event handler for when an ad finishes and returns reward information.
    void on_video_finished_with_info(AdColonyAd result) {

        Debug.Log("[adcolony] on_video_finished_with_info : " + result.toString());
    }

    public void show_video() {
        
        // When no video is ready the method only logs, and no result reaches CVideoAdManager for
        // this request.
        if (AdColony.IsVideoAvailable(zone_string) == true) {
            Debug.Log("[adcolony] " + this.gameObject.name + " triggered playing a video ad.");
            AdColony.ShowVideoAd(zone_string);
        } else {

            Debug.Log("[adcolony] " + this.gameObject.name + " tried to trigger playing an ad, but the video is not available yet.");
        }
    }

    public bool is_available() {

        return AdColony.IsVideoAvailable(zone_string);
    }
}
