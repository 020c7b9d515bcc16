// Stand-in for the Android Native plug-in's AdMob part (GoogleMobileAd): a banner loads on the next
// frame; showing and hiding it are GAME_LOG lines (nothing is drawn); an interstitial loads on the
// next frame and, when shown, opens and closes at once. Nothing is paid.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GADBannerSize { BANNER }

public class GoogleMobileAdBanner
{
    static int last_id;
    internal bool destroyed;

    public event Action<GoogleMobileAdBanner> OnLoadedAction;
    public int id { get; private set; }
    public bool ShowOnLoad { get; set; }

    internal GoogleMobileAdBanner()
    {
        id = ++last_id;
        Refresh();
    }

    public void Show() { Debug.Log("AdMob: banner " + id + " shown"); }
    public void Hide() { Debug.Log("AdMob: banner " + id + " hidden"); }

    /// Loads an ad; OnLoadedAction comes on the next frame.
    public void Refresh()
    {
        Engine.later(() =>
        {
            if (destroyed) return;
            OnLoadedAction?.Invoke(this);
        });
    }
}

public static class GoogleMobileAd
{
    static readonly Dictionary<int, GoogleMobileAdBanner> banners = new Dictionary<int, GoogleMobileAdBanner>();
    static bool show_when_loaded;

    public static event Action OnInterstitialLoaded, OnInterstitialFailedLoading, OnInterstitialOpened, OnInterstitialClosed, OnInterstitialLeftApplication;

    public static bool IsInterstitialReady { get; private set; }

    public static void Init() { }

    public static GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size) { return add(new GoogleMobileAdBanner()); }
    public static GoogleMobileAdBanner CreateAdBanner(int x, int y, GADBannerSize size) { return add(new GoogleMobileAdBanner()); }
    static GoogleMobileAdBanner add(GoogleMobileAdBanner b) { banners[b.id] = b; return b; }

    public static void DestroyBanner(int id)
    {
        if (!banners.TryGetValue(id, out GoogleMobileAdBanner b)) return;
        b.destroyed = true;
        banners.Remove(id);
    }

    public static void LoadInterstitialAd()
    {
        Engine.later(() =>
        {
            IsInterstitialReady = true;
            OnInterstitialLoaded?.Invoke();
            if (show_when_loaded) ShowInterstitialAd();
        });
    }

    /// Loads an interstitial and shows it once loaded.
    public static void StartInterstitialAd()
    {
        show_when_loaded = true;
        LoadInterstitialAd();
    }

    public static void ShowInterstitialAd()
    {
        if (!IsInterstitialReady) return;
        IsInterstitialReady = show_when_loaded = false;
        Debug.Log("AdMob: interstitial shown");
        Engine.later(() =>
        {
            OnInterstitialOpened?.Invoke();
            OnInterstitialClosed?.Invoke();
        });
    }
}
