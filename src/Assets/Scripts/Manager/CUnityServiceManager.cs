using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

// Unity's services: rewarded video ads (Unity Ads), analytics events, and in-app purchases.
public class CUnityServiceManager : CSingletonMonobehaviour<CUnityServiceManager>
{
    public class CAds
    {
        const string GAME_ID = "YOUR_UNITY_ADS_GAME_ID";
        const string PLACEMENT = "rewardedVideo";

        public void initialize()
        {
            Advertisement.Initialize(GAME_ID);
        }

        public bool is_ready()
        {
            return Advertisement.IsReady(PLACEMENT);
        }

        // CVideoAdManager rewards a finished video.
        public void ShowRewardedAd()
        {
            Advertisement.Show(PLACEMENT, new ShowOptions { resultCallback = CSingletonMonobehaviour<CVideoAdManager>.Instance.on_ad_result });
        }
    }

    // Events go to the log once analytics is started (none before).
    public class CAnalytics
    {
        public bool enabled { get; set; }

        public void send_event(string name, Dictionary<string, object> properties)
        {
            if (enabled) Debug.Log("analytics " + name);
        }
    }

    public CAds ads { get; } = new CAds();
    public CAnalytics analytics { get; } = new CAnalytics();
    public CInAppPurchaseManager inapp { get { return CSingletonMonobehaviour<CInAppPurchaseManager>.Instance; } }

    public void initialize(UNITY_SERVICE service)
    {
        if (service == UNITY_SERVICE.ADS) ads.initialize();
        else if (service == UNITY_SERVICE.ANALYTICS) analytics.enabled = true;
    }
}
