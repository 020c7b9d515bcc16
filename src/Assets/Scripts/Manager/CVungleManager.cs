/*
 * Wraps the Vungle SDK. initialize subscribes the finish handler and starts the SDK, and
 * show_video plays an incentivized, auto-rotating ad. Each finish event is converted to a
 * ShowResult and passed to CVideoAdManager. Application pause and resume are forwarded to the SDK.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System;
using System.Collections.Generic;

public class CVungleManager : CSingletonMonobehaviour<CVungleManager > 
{
	public  void    initialize()
    {
        // Every call to initialize adds the handler again, so calling it twice delivers each
        // result to CVideoAdManager twice.
        Vungle.onAdFinishedEvent        += on_video_finished;

        Vungle.init( "YOUR_VUNGLE_ANDROID_APP_ID", "YOUR_VUNGLE_IOS_APP_ID", string.Empty );
    }

    public  void    show_video()
    {
        Dictionary<string, System.Object> options   = new Dictionary<string, System.Object>() 
        {
            { "incentivized", "YES" },
            { "orientation", VungleAdOrientation.AutoRotate }
        };

        Vungle.playAdWithOptions( options );
    }

    private void    on_video_finished( AdFinishedEventArgs args )
    {
        Debug.Log( "[vungle] Ad Finished. result : " + args.IsCompletedView );

        // A view that was not completed is reported as Failed, never as Skipped, so a partial view
        // gives no reward.
        ShowResult show_result  = args.IsCompletedView ? ShowResult.Finished : ShowResult.Failed;

        CSingletonMonobehaviour< CVideoAdManager >.Instance.on_ad_result( show_result );
    }

    void    OnApplicationPause( bool pauseStatus )
    {
        if( pauseStatus )
            Vungle.onPause();
        else
            Vungle.onResume();
    }

    public  bool    is_ready()
    {
        return Vungle.isAdvertAvailable();
    }

}
