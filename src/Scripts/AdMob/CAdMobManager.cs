/*
 * Wraps the GoogleMobileAd plugin so the game drives one ad banner and the interstitial ad through
 * a singleton. initialize must run first: it starts the plugin and subscribes the interstitial
 * handlers, and of these only the close handler does anything. Banners are created hidden, then
 * shown, hidden or destroyed through one field, which each create call replaces.
 */
using UnityEngine;

public class CAdMobManager : CSingletonMonobehaviour<CAdMobManager>
{
	public void initialize()
	{
        GoogleMobileAd.Init();
       
        GoogleMobileAd.OnInterstitialLoaded += OnInterstitialLoaded;
        GoogleMobileAd.OnInterstitialFailedLoading += OnInterstitialFailedLoading;
        GoogleMobileAd.OnInterstitialOpened += OnInterstitialOpened;
        GoogleMobileAd.OnInterstitialClosed += OnInterstitialClosed;
        GoogleMobileAd.OnInterstitialLeftApplication += OnInterstitialLeftApplication;
    }

    /// <summary>
    /// Set by the latest CreateBanner call; ShowBanner, HideBanner and DestroyBanner all need it to
    /// be set.
    /// </summary>
    private GoogleMobileAdBanner banner;

    public void CreateBanner(TextAnchor anchor, GADBannerSize size)
    {
        banner = GoogleMobileAd.CreateAdBanner(anchor, size);
        banner.OnLoadedAction += OnBannerLoadedAction;
        banner.ShowOnLoad = false;
    }

    public void CreateBanner (int x, int y, GADBannerSize size)
    {
        banner = GoogleMobileAd.CreateAdBanner(x, y, size);
        banner.OnLoadedAction += OnBannerLoadedAction;
        banner.ShowOnLoad = false;
    }

    public void ShowBanner ()
    {
        banner.Show();
    }

    public void HideBanner ()
    {
        banner.Hide();
    }

    public void DestroyBanner ()
    {
        GoogleMobileAd.DestroyBanner(banner.id);
        banner = null;
    }

    void OnBannerLoadedAction (GoogleMobileAdBanner banner)
    {
        // Unsubscribes first, so only the first load of this banner triggers the refresh.
        banner.OnLoadedAction -= OnBannerLoadedAction;
        this.banner.Refresh();
    }

    public void StartInterstitial ()
    {
        GoogleMobileAd.StartInterstitialAd();
    }

    public void LoadInterstitial ()
    {
        GoogleMobileAd.LoadInterstitialAd();
    }

    public void ShowInterstitial ()
    {
        // When nothing has loaded yet, the show request is dropped rather than queued.
        if (GoogleMobileAd.IsInterstitialReady)
        {
            GoogleMobileAd.ShowInterstitialAd();
        }
    }

    void OnInterstitialLoaded()
    {

    }

    void OnInterstitialFailedLoading()
    {
        
    }

    void OnInterstitialOpened()
    {
        
    }

    void OnInterstitialClosed()
    {
        // Requests the next interstitial at once, so a later ShowInterstitial finds one ready.
        LoadInterstitial();
    }

    void OnInterstitialLeftApplication()
    {
        
    }
}
