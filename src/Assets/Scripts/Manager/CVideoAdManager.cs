/*
 * Shows a rewarded video from the first network that reports ready, in fixed priority: Unity Ads,
 * then Vungle, then AdColony. If none is ready, nothing happens. is_ready checks in the same
 * order, so it is true exactly when show_video_ad would show something. The providers report back
 * through on_ad_result, which fires OnRewardedVideoFinished only for a finished view.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class CVideoAdManager : CSingletonMonobehaviour< CVideoAdManager >
{   
    public  delegate    void    RewardedVideoDelegate();
    
    /// <summary>
    /// Static, so subscribers stay attached across scenes until they remove themselves; it is
    /// raised only for ShowResult.Finished.
    /// </summary>
    public  static      RewardedVideoDelegate   OnRewardedVideoFinished;

    public  void    show_video_ad()
    {
        //  if unity ads available, show unity
        if( CSingletonMonobehaviour< CUnityServiceManager >.Instance.ads.is_ready() == true )
        {
            CSingletonMonobehaviour< CUnityServiceManager >.Instance.ads.ShowRewardedAd();
        }
        //  or if vungle available, show vungle ads
        else if( CSingletonMonobehaviour< CVungleManager >.Instance.is_ready() == true )
        {
            CSingletonMonobehaviour< CVungleManager >.Instance.show_video();
        }
        //  or if adcolony ads available, show adcolony ads
        else if( CSingletonMonobehaviour< CAdColonyManager >.Instance.is_available() == true )
        {
            CSingletonMonobehaviour< CAdColonyManager >.Instance.show_video();
        }
        else
        {
            //  do nothing
        }
    }

    public  bool    is_ready()
    {
        //  verify unity
        if( CSingletonMonobehaviour< CUnityServiceManager >.Instance.ads.is_ready() == true )
        {
            return true;
        }
        //  verify vungle
        else if( CSingletonMonobehaviour< CVungleManager >.Instance.is_ready() == true )
        {
            return true;
        }
        //  verify adcolony
        else if( CSingletonMonobehaviour< CAdColonyManager >.Instance.is_available() == true )
        {
            return true;
        }

        return false;
    }

    //    if ad end callback called
    public  void    on_ad_result( ShowResult result )
    {
        switch( result )
        {
            //  success
            case ShowResult.Finished:
                
                Debug.Log( "The ad was successfully shown." );
                // The null check covers the case where nothing is subscribed. Skipped and Failed
                // results only log, so no reward is given for them.
                if( OnRewardedVideoFinished != null )  OnRewardedVideoFinished();
                break;
            case ShowResult.Skipped:

                Debug.Log( "The ad was skipped before reaching the end." );
                break;
            case ShowResult.Failed:

                Debug.Log( "The ad failed to be shown." );
                break;
        }
    }
}
