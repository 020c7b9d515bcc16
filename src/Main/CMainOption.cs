/*
 * Runs the options screen. Awake binds each button to its handler by child name. show hides every
 * other UI, opens this one, calls refresh, and shows the banner. refresh sets platform-dependent
 * button visibility and rebuilds the labels and checkmarks from the owner's saved options. The
 * sound, quality and vibration handlers update the owner, save owner.ToString() through
 * CSaveFileManager, and then apply the effect and relabel. Cloud upload and download require a
 * Google Play connection; without one they only start connecting.
 */
using UnityEngine;
using System;
using System.Text;

public class CMainOption : MonoBehaviour
{

	/// <summary>
	/// These buttons are kept as fields because refresh switches their visibility.
	/// </summary>
	GameObject button_facebook;
	GameObject button_restore;
	GameObject button_contact;
	GameObject button_flag;
	/// <summary>
	/// refresh and the toggle handlers swap the key on these labels, then send OnLocalize so the
	/// text is looked up again.
	/// </summary>
	UILocalize label_button_sound;
	UILocalize label_button_quality;

	void Awake()
	{
		button_facebook = transform.FindChild( "button_facebook" ).gameObject;
		button_restore = transform.FindChild( "button_restore" ).gameObject;
		button_contact = transform.FindChild( "button_contact" ).gameObject;
		button_flag = transform.FindChild( "button_flag" ).gameObject;
		
		label_button_sound = transform.FindChild( "button_sound" ).FindChild( "txt" ).GetComponent< UILocalize >();
		label_button_quality = transform.FindChild( "button_quality" ).FindChild( "txt" ).GetComponent< UILocalize >();

		CUIManager.add_button_event( transform.FindChild( "button_language" ).gameObject, gameObject, "on_language" );
		CUIManager.add_button_event( transform.FindChild( "button_sound" ).gameObject, gameObject, "on_sound" );
		CUIManager.add_button_event( transform.FindChild( "button_quality" ).gameObject, gameObject, "on_quality" );

		CUIManager.add_button_event( button_facebook, gameObject, "on_facebook" );
		CUIManager.add_button_event( button_restore, gameObject, "on_restore" );
		CUIManager.add_button_event( button_contact, gameObject, "on_contact" );
		CUIManager.add_button_event( button_flag, gameObject, "on_flag" );

		CUIManager.add_button_event( transform.FindChild( "button_upload" ).gameObject, gameObject, "on_upload" );
		CUIManager.add_button_event( transform.FindChild( "button_download" ).gameObject, gameObject, "on_download" );
		
		CUIManager.add_button_event( transform.FindChild( "button_vibe" ).gameObject, gameObject, "on_vibe" );
		
		CUIManager.add_button_event( transform.FindChild( "button_back" ).gameObject, gameObject, "on_back" );
	}

	/// <summary>
	/// The Facebook button appears only when logged in, restore only on iPhone or OSX players, and
	/// contact only on Android.
	/// </summary>
	public void refresh( )
	{
		button_facebook.SetActive( CSingletonMonobehaviour< CFacebookManager >.Instance.is_logged_in() );
		button_restore.SetActive( Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer ? true : false );
		button_contact.SetActive( Application.platform == RuntimePlatform.Android ? true : false );

		// The key shows the opposite of the current state: sound on shows "option_sound_off".
		if ( CSingleton< CUserManager >.Instance.owner.option_sound == true )
		{
			label_button_sound.key = "option_sound_off";
			label_button_sound.SendMessage( "OnLocalize" );
		}
		else
		{
			label_button_sound.key = "option_sound_on";
			label_button_sound.SendMessage( "OnLocalize" );
		}

		if ( CSingleton< CUserManager >.Instance.owner.option_low_quality == true )
		{
			label_button_quality.key = "option_lowquality";
			label_button_quality.SendMessage( "OnLocalize" );
		}
		else
		{
			label_button_quality.key = "option_highquality";
			label_button_quality.SendMessage( "OnLocalize" );
		}

		// Both checkmarks are cleared first, then one is enabled: value 1 shows check_perfect,
		// value 2 shows check_all, and any other value shows neither.
		transform.FindChild( "button_vibe" ).FindChild( "check_perfect" ).gameObject.SetActive( false );
		transform.FindChild( "button_vibe" ).FindChild( "check_all" ).gameObject.SetActive( false );

		if ( CSingleton< CUserManager >.Instance.owner.option_vibe == 1 )
		{
			transform.FindChild( "button_vibe" ).FindChild( "check_perfect" ).gameObject.SetActive( true );
		}
		else if ( CSingleton< CUserManager >.Instance.owner.option_vibe == 2 )
		{
			transform.FindChild( "button_vibe" ).FindChild( "check_all" ).gameObject.SetActive( true );
		}
	}

	/// <summary>
	/// Hides every other UI before opening this screen, unlike CMainMode.show.
	/// </summary>
	public static void show( )
	{
		CSingletonMonobehaviour< CUIManager >.Instance.hide_all();
		CSingletonMonobehaviour< CUIManager >.Instance.show( UI_STATE.MAIN_OPTION );
		CSingletonMonobehaviour< CUIManager >.Instance.get_component< CMainOption >().refresh();
		
		CSingletonMonobehaviour< CAdMobManager>.Instance.ShowBanner();
	}

	void on_language( )
	{
		CMainOptionLanguage.show();
	}

	/// <summary>
	/// The owner is updated and saved before option_sound is read back. The branch then sets both
	/// the BGM and effect volumes to 1 or 0 and swaps the label.
	/// </summary>
	void on_sound( )
	{
		CSingleton< CUserManager >.Instance.owner.update_option_sound( CSingleton< CUserManager >.Instance.owner.option_sound );
		
		CSingleton< CSaveFileManager >.Instance.save( CSingleton< CUserManager >.Instance.owner.ToString() );

        if ( CSingleton< CUserManager >.Instance.owner.option_sound == true )
        {
			CSingletonMonobehaviour< CSoundManager >.Instance.set_bgm_volume( 1f );
			CSingletonMonobehaviour< CSoundManager >.Instance.set_effect_volume( 1f );
			label_button_sound.key = "option_sound_off";
			label_button_sound.SendMessage( "OnLocalize" );
        }
        else
        {
			CSingletonMonobehaviour< CSoundManager >.Instance.set_bgm_volume( 0f );
			CSingletonMonobehaviour< CSoundManager >.Instance.set_effect_volume( 0f );
			label_button_sound.key = "option_sound_on";
			label_button_sound.SendMessage( "OnLocalize" );
        }
    }

	/// <summary>
	/// After the update and save, CQualityManager is reinitialised with the resulting low-quality
	/// flag, and the label is swapped.
	/// </summary>
	void on_quality()
	{
		CSingleton< CUserManager >.Instance.owner.update_option_low_quality( CSingleton< CUserManager >.Instance.owner.option_low_quality );
		
		CSingleton< CSaveFileManager >.Instance.save( CSingleton< CUserManager >.Instance.owner.ToString() );

		if ( CSingleton< CUserManager >.Instance.owner.option_low_quality == true )
		{
			CSingletonMonobehaviour< CQualityManager >.Instance.initialize( true );

			label_button_quality.key = "option_lowquality";
			label_button_quality.SendMessage( "OnLocalize" );
		}
		else
		{
			CSingletonMonobehaviour< CQualityManager >.Instance.initialize( false );
			
			label_button_quality.key = "option_highquality";
			label_button_quality.SendMessage( "OnLocalize" );
		}
	}

	/// <summary>
	/// Subscribes before calling logout so the completion event is not missed. Does nothing when
	/// not logged in.
	/// </summary>
	void on_facebook( )
	{
		if ( CSingletonMonobehaviour< CFacebookManager >.Instance.is_logged_in() == true )
		{
			SPFacebook.OnLogOut += OnLogoutCompleted;
  
			CSingletonMonobehaviour< CFacebookManager >.Instance.logout();
		}
	}

	/// <summary>
	/// Unsubscribes itself, resets the Facebook singleton, and hides the Facebook button.
	/// </summary>
	private void OnLogoutCompleted()
	{
		SPFacebook.OnLogOut -= OnLogoutCompleted;
		SA_Singleton<SPFacebook>.Instance.reset();

		button_facebook.SetActive( false );
	}

	void on_restore( )
	{
		CSingletonMonobehaviour< CUnityServiceManager >.Instance.inapp.RestorePurchases();
	}

	/// <summary>
	/// Builds a mail draft with a device info block below five blank lines. The block holds the
	/// time, Google Play player id, app version, device model and OS.
	/// </summary>
	void on_contact( )
	{
		StringBuilder stDevice = new StringBuilder();
		
		stDevice.Length = 0;
		stDevice.Append( "\n\n\n\n\n" );
		stDevice.Append( "------------- Do Not Delete ------------" ).Append( "\r\n" );
		stDevice.Append( "Title : " ).Append( "HOMERUNKING" ).Append( "\r\n" );
		stDevice.Append( "Time : " ).Append( DateTime.Now.ToString() ).Append( "\r\n" );
		stDevice.Append( "PlayerID : " ).Append( SA_Singleton< GooglePlayManager >.Instance.player.playerId ).Append( "\r\n" );
		stDevice.Append( "App Version : " ).Append( Application.version ).Append( "\r\n" );
		stDevice.Append( "Device : " ).Append( SystemInfo.deviceModel ).Append( "\r\n" );
		stDevice.Append( "OS Version : " ).Append( SystemInfo.operatingSystem ).Append( "\r\n" );
		stDevice.Append( "-------------------------------------------" );

		string recipient = "contact@support-studio.example";
		string subject = "HOMERUNKING";
		// EscapeDataString keeps the line breaks and spaces intact inside the mailto URL. The
		// subject is inserted as-is, so it must contain only URL-safe characters.
		string bodyEscaped = Uri.EscapeDataString( stDevice.ToString() );
		Application.OpenURL("mailto:" + recipient + "?subject=" + subject + "&body=" + bodyEscaped);
	}

	void on_flag( )
	{
		CPopupFlag.show();
	}

	/// <summary>
	/// When not connected, the first tap only starts connecting, and the user has to tap again to
	/// get the popup.
	/// </summary>
	void on_upload( )
	{
		if ( SA_Singleton< GooglePlayConnection >.Instance.IsConnected == false )
		{
			SA_Singleton<GooglePlayConnection>.Instance.Connect();
			return;
		}

		CPopupCloudUpload.show();
	}

	void on_download( )
	{
		if ( SA_Singleton< GooglePlayConnection >.Instance.IsConnected == false )
		{
			SA_Singleton<GooglePlayConnection>.Instance.Connect();
			return;
		}

		CPopupCloudDownload.show();
	}

	/// <summary>
	/// Same update, save and checkmark steps as refresh, applied after update_option_vibe changes
	/// the stored value.
	/// </summary>
	void on_vibe( )
	{
		CSingleton< CUserManager >.Instance.owner.update_option_vibe();
		
		CSingleton< CSaveFileManager >.Instance.save( CSingleton< CUserManager >.Instance.owner.ToString() );

		transform.FindChild( "button_vibe" ).FindChild( "check_perfect" ).gameObject.SetActive( false );
		transform.FindChild( "button_vibe" ).FindChild( "check_all" ).gameObject.SetActive( false );

		if ( CSingleton< CUserManager >.Instance.owner.option_vibe == 1 )
		{
			transform.FindChild( "button_vibe" ).FindChild( "check_perfect" ).gameObject.SetActive( true );
		}
		else if ( CSingleton< CUserManager >.Instance.owner.option_vibe == 2 )
		{
			transform.FindChild( "button_vibe" ).FindChild( "check_all" ).gameObject.SetActive( true );
		}
	}

	/// <summary>
	/// Returns to the main screen and hides the banner that show displayed.
	/// </summary>
	void on_back( )
	{
		CMain.show();

		CSingletonMonobehaviour< CAdMobManager >.Instance.HideBanner();
	}

	void on_backbutton( )
	{
		on_back();
	}
	
}
