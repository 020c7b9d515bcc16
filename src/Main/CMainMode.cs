/*
 * Runs the game-mode selection screen. Awake wraps each of the four mode panels in a
 * CMainModeButton and sends their clicks back to this component's handlers by method name. show
 * opens the screen and calls refresh. refresh fills in the local best scores, locks or unlocks the
 * networked panel by player level, shows its loading overlay while no token exists, and requests
 * four leaderboards whose results arrive later through one replaceable callback. Picking a mode
 * passes the game type and mode to CPlayManager. It then starts single play, or for the networked
 * panel checks account state before connecting to Photon. Every handler also logs an analytics
 * event and hides the banner ad.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CMainMode : MonoBehaviour
{
	/// <summary>
	/// Binds the widgets of one mode panel and turns a click into game setup for the mode it was
	/// built with.
	/// </summary>
	[Serializable]
	public class CMainModeButton
	{
		public UISprite button { get; private set; }
		public UILabel score { get; private set; }
		public UILabel world { get; private set; }
		public UISprite title_aos { get; private set; }
		public UISprite title_ios { get; private set; }

		/// <summary>
		/// Passed to CPlayManager on selection. mode1 and mode4 both hold MODE_CLASSIC and differ
		/// only by the game type each click sets.
		/// </summary>
		private CPlayManager.GAME_MODE game_mode;

		/// <summary>
		/// Expects target to have a child "button_item" with "score", "world", "title_aos" and
		/// "title_ios" children. If one is missing, FindChild returns null and the chained
		/// GetComponent throws during Awake. Both labels start empty, and the net effect of the
		/// three SetActive calls is that title_aos is visible and title_ios hidden.
		/// </summary>
		public CMainModeButton( Transform target, CPlayManager.GAME_MODE game_mode )
		{
			Transform game_data = target.FindChild( "button_item" );

			button = game_data.GetComponent< UISprite >();
			score = game_data.FindChild( "score" ).GetComponent< UILabel >();
			world = game_data.FindChild( "world" ).GetComponent< UILabel >();
			title_aos = game_data.FindChild( "title_aos" ).GetComponent< UISprite >();
			title_ios = game_data.FindChild( "title_ios" ).GetComponent< UISprite >();

			score.text = string.Empty;
			world.text = string.Empty;
			title_aos.gameObject.SetActive( false );
			title_ios.gameObject.SetActive( false );
			title_aos.gameObject.SetActive( true );

			this.game_mode = game_mode;

		}

		/// <summary>
		/// Order matters: the type and mode are set first, then hitter size 0, then the camera
		/// animation and the start screen.
		/// </summary>
		public void on_select_mode( )
		{
			CSingletonMonobehaviour< CPlayManager >.Instance.on_game_select_type( CPlayManager.GAME_TYPE.SINGLE_PLAY );
			CSingletonMonobehaviour< CPlayManager >.Instance.on_game_select_mode( game_mode );
			CSingletonMonobehaviour< CPlayManager >.Instance.update_hitter_size( 0 );

			CSingletonMonobehaviour< CGameManager >.Instance.camera_animation( CCameraAnimation.CAMERA_ACTION.GAME_001 );

            CMainStart.show();

			// The main camera only draws the layers named here, so a new gameplay layer missing
			// from this list would be invisible in play.
			Camera.main.cullingMask = LayerMask.GetMask( "Default", "TransparentFX", "Ignore Raycast", "Water", "ball", "Char", "BG_a", "homerun", "fense", "adballoon" );
		}

		/// <summary>
		/// Networked entry. Account state 1 shows the hack popup and stops. A flag_number of 0
		/// opens the flag picker and makes no connection. Otherwise the multiplayer type and mode
		/// are set, and the client either joins the lobby on an existing Photon connection or
		/// connects using the settings' app_version as the game version. The loading screen is
		/// shown in both cases.
		/// </summary>
		public void networking_on_select_mode( )
		{
			int state = CSingletonMonobehaviour< CApiUser >.Instance.state;
			if ( state == 1 )
			{
				CPopupHack.show();
				return;
			}

			int flag_number = CSingletonMonobehaviour< CApiUser >.Instance.flag_number;

			if ( flag_number == 0 )
			{
				CNetworkingFlag.show();
			}
			else
			{
				CSingletonMonobehaviour< CPlayManager >.Instance.on_game_select_type( CPlayManager.GAME_TYPE.MULTI_PLAYER );
				CSingletonMonobehaviour< CPlayManager >.Instance.on_game_select_mode( game_mode );

				if ( PhotonNetwork.connected == true )
				{
					PhotonNetwork.JoinLobby();
				}
				else
				{
					string version = CSingletonMonobehaviour< CGameManager >.Instance.cso_game_settings.app_version;
					PhotonNetwork.ConnectUsingSettings( version );
				}

				CLoading.show();
            }
		}

		/// <summary>
		/// Toggles this panel and the "mode4_none" placeholder in opposite directions, so exactly
		/// one of them is visible.
		/// </summary>
		public void networking_unlock( bool open )
		{
			button.transform.parent.gameObject.SetActive( open );
			CSingletonMonobehaviour< CUIManager >.Instance.get_object( UI_STATE.MAIN_MODE ).transform.FindChild( "mode4_none" ).gameObject.SetActive( !open );
		}

		/// <summary>
		/// Looks up nation_code in the nation flag table under root. If found, it sets the sprite
		/// and label from that entry and shows both "no1" and the flag. If not found, it hides
		/// both. root selects which panel (live or placeholder) is updated.
		/// </summary>
		public void networking_update_flag( int nation_code, Transform root )
		{
			UISprite none = root.FindChild( "no1" ).GetComponent< UISprite >();
			UISprite flag = root.FindChild( "flag" ).GetComponent< UISprite >();
			UILabel name = flag.transform.FindChild( "Label" ).GetComponent< UILabel >();

			if ( CSingletonMonobehaviour< CTableManager >.Instance.nation_flag.ContainsKey( nation_code ) )
			{
				RefNationFlag rnf = CSingletonMonobehaviour< CTableManager >.Instance.nation_flag[ nation_code ];

				flag.spriteName = rnf.resource_name;
				name.text = rnf.text;

				none.gameObject.SetActive( true );
				flag.gameObject.SetActive( true );
			}
			else
			{
				none.gameObject.SetActive( false );
				flag.gameObject.SetActive( false );
			}

		}

	}

	/// <summary>
	/// mode_networking_classic also writes the flag into the "mode4_none" placeholder, which is not
	/// part of its own panel.
	/// </summary>
	private CMainModeButton mode_classic;
	private CMainModeButton mode_infinite_combo;
	private CMainModeButton mode_100_ball;
	private CMainModeButton mode_networking_classic;

	private Transform mode4_loading;
	/// <summary>
	/// Two buff slots, filled by CGameManager.update_ui_buff_info during refresh.
	/// </summary>
	private Transform[] buffs;
	/// <summary>
	/// Holds the currently subscribed delegate so refresh can remove it before adding a new one.
	/// Without that, every refresh would stack another handler on the static event.
	/// </summary>
	private Action< GP_LeaderboardResult > scores_list_loaded;

	/// <summary>
	/// The handler name strings must match the method names below exactly, because the event is
	/// wired by name.
	/// </summary>
	void Awake()
	{
		mode_classic = new CMainModeButton( transform.FindChild( "mode1" ), CPlayManager.GAME_MODE.MODE_CLASSIC );
		mode_infinite_combo = new CMainModeButton( transform.FindChild( "mode2" ), CPlayManager.GAME_MODE.MODE_ONE_OUT );
		mode_100_ball = new CMainModeButton( transform.FindChild( "mode3" ), CPlayManager.GAME_MODE.MODE_SPEED );
		mode_networking_classic = new CMainModeButton( transform.FindChild( "mode4" ), CPlayManager.GAME_MODE.MODE_CLASSIC );

		mode4_loading = transform.FindChild( "mode4_loading" );

		buffs = new Transform[ 2 ];
		buffs[ 0 ] = transform.FindChild( "buff1" );
		buffs[ 1 ] = transform.FindChild( "buff2" );
		
		CUIManager.add_button_event( mode_classic.button.gameObject, gameObject, "on_select_mode_classic" );
		CUIManager.add_button_event( mode_infinite_combo.button.gameObject, gameObject, "on_select_mode_infinite_combo" );
		CUIManager.add_button_event( mode_100_ball.button.gameObject, gameObject, "on_select_mode_100_ball" );
		CUIManager.add_button_event( mode_networking_classic.button.gameObject, gameObject, "on_select_mode_networking" );
		CUIManager.add_button_event( transform.FindChild( "button_rank" ).gameObject, gameObject, "on_rank" );
		CUIManager.add_button_event( transform.FindChild( "button_back" ).gameObject, gameObject, "on_back" );
	}

	/// <summary>
	/// Skipped while the screen is inactive. It updates both the placeholder and the live panel,
	/// since either may be the one shown.
	/// </summary>
	public void on_update_best_flag( )
	{
		if ( isActiveAndEnabled == false ) return;

		mode_networking_classic.networking_update_flag( CSingletonMonobehaviour< CApiUser >.Instance.best_flag_number, transform.FindChild( "mode4_none" ).FindChild( "button_item" ) );
		mode_networking_classic.networking_update_flag( CSingletonMonobehaviour< CApiUser >.Instance.best_flag_number, transform.FindChild( "mode4" ).FindChild( "button_item" ) );
	}

	/// <summary>
	/// Hides the loading overlay that refresh shows while hk_token is null or empty. Does nothing
	/// when the screen is inactive.
	/// </summary>
	public void on_update_can_networking( )
	{
		if ( isActiveAndEnabled == false ) return;

		mode4_loading.gameObject.SetActive( false );
	}

	/// <summary>
	/// Networking needs level 5. For example, level 4 shows the locked placeholder with the flag,
	/// and level 5 shows the live panel.
	/// </summary>
	public void refresh( )
	{
		if ( CSingleton< CUserManager >.Instance.owner.level < 5 )
		{
			mode_networking_classic.networking_unlock( false );

			mode_networking_classic.networking_update_flag( CSingletonMonobehaviour< CApiUser >.Instance.best_flag_number, transform.FindChild( "mode4_none" ).FindChild( "button_item" ) );
		}
		else
		{
			mode_networking_classic.networking_unlock( true );

			mode_networking_classic.networking_update_flag( CSingletonMonobehaviour< CApiUser >.Instance.best_flag_number, transform.FindChild( "mode4" ).FindChild( "button_item" ) );
		}

		// The overlay covers the networked panel until a token exists.
		if ( string.IsNullOrEmpty( CSingletonMonobehaviour< CApiUser >.Instance.hk_token ) == true )
		{
			mode4_loading.gameObject.SetActive( true );
		}
		else
		{
			mode4_loading.gameObject.SetActive( false );
		}

		
		mode_classic.score.text = CSingleton< CUserManager >.Instance.owner.best_score.ToString( "N0" );
		mode_infinite_combo.score.text = CSingleton< CUserManager >.Instance.owner.mode_one_out_high_score.ToString( "N0" );
		mode_100_ball.score.text = CSingleton< CUserManager >.Instance.owner.mode_100_ball_high_score.ToString( "N0" );

		// The networked score is left empty here and only filled by the NETWORKING leaderboard
		// result.
		mode_networking_classic.score.text = string.Empty;
		
		GooglePlayManager.ActionScoresListLoaded -= scores_list_loaded;
		// Failed results are ignored, so the world labels keep their previous text, which is empty
		// on the first show.
		GooglePlayManager.ActionScoresListLoaded += scores_list_loaded = delegate( GP_LeaderboardResult obj )
		{
			if ( obj.IsSucceeded == true )
			{
				LEADERBOARD_TYPE lt = CLeaderboardManager.get_id_to_leaderboard( obj.Leaderboard.Id );
				int my_rank = obj.Leaderboard.GetCurrentPlayerScore( GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL ).Rank;
				// Reads the score of the player ranked one above the current player. For example,
				// rank 5 reads rank 4, and ranks 1 or 2 both read rank 1 because of the clamp.
				int world_rank = my_rank - 1;
				if ( world_rank < 1 ) world_rank = 1;

				switch ( CLeaderboardManager.get_id_to_leaderboard( obj.Leaderboard.Id ) )
				{
					case LEADERBOARD_TYPE.GAME_BEST_SCORE:
						mode_classic.world.text = obj.Leaderboard.GetScore( world_rank, GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL ).LongScore.ToString( "N0" );
						break;
					case LEADERBOARD_TYPE.ONE_OUT_MODE_BEST_HOMERUN:
						mode_infinite_combo.world.text = obj.Leaderboard.GetScore( world_rank, GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL ).LongScore.ToString( "N0" );
						break;
					case LEADERBOARD_TYPE.SPEED_MODE_BEST_HOMERUN:
						mode_100_ball.world.text = obj.Leaderboard.GetScore( world_rank, GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL ).LongScore.ToString( "N0" );
						break;
					case LEADERBOARD_TYPE.NETWORKING:
						mode_networking_classic.world.text = obj.Leaderboard.GetScore( world_rank, GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL ).LongScore.ToString( "N0" );
						// The networked panel also shows the player's own leaderboard score, since
						// it has no local best score.
						mode_networking_classic.score.text = obj.Leaderboard.GetCurrentPlayerScore( GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL ).LongScore.ToString( "N0" );
						break;
				}
			}
		};

		// The four requests can complete in any order, and each result is routed by its
		// leaderboard id in the callback.
		CLeaderboardManager.load_score( LEADERBOARD_TYPE.GAME_BEST_SCORE );
		CLeaderboardManager.load_score( LEADERBOARD_TYPE.ONE_OUT_MODE_BEST_HOMERUN );
		CLeaderboardManager.load_score( LEADERBOARD_TYPE.SPEED_MODE_BEST_HOMERUN );
		CLeaderboardManager.load_score( LEADERBOARD_TYPE.NETWORKING );

		CSingletonMonobehaviour< CGameManager >.Instance.update_ui_buff_info( buffs, false );

		CSingletonMonobehaviour< CQualityManager >.Instance.clean_up();
	}

	/// <summary>
	/// Opens the screen, refreshes the component found through the UI manager, then shows the
	/// banner ad.
	/// </summary>
	public static void show( )
	{
		CSingletonMonobehaviour< CUIManager >.Instance.show( UI_STATE.MAIN_MODE );
		CSingletonMonobehaviour< CUIManager >.Instance.get_component< CMainMode >().refresh();

		CSingletonMonobehaviour< CAdMobManager>.Instance.ShowBanner();
	}

	/// <summary>
	/// Each mode handler follows the same three steps: apply the selection, send a "game_mode"
	/// analytics event with a type string, and hide the banner.
	/// </summary>
	void on_select_mode_classic( )
	{
		mode_classic.on_select_mode();

		CSingletonMonobehaviour< CUnityServiceManager >.Instance.analytics.send_event( "game_mode", new Dictionary< string, object >{ { "type", "classic" } } );
		
		CSingletonMonobehaviour< CAdMobManager >.Instance.HideBanner();
	}

	void on_select_mode_infinite_combo( )
	{
		mode_infinite_combo.on_select_mode();

		CSingletonMonobehaviour< CUnityServiceManager >.Instance.analytics.send_event( "game_mode", new Dictionary< string, object >{ { "type", "infinite combo" } } );
		
		CSingletonMonobehaviour< CAdMobManager >.Instance.HideBanner();
	}

	void on_select_mode_100_ball( )
	{
		mode_100_ball.on_select_mode();

		CSingletonMonobehaviour< CUnityServiceManager >.Instance.analytics.send_event( "game_mode", new Dictionary< string, object >{ { "type", "100 ball" } } );
		
		CSingletonMonobehaviour< CAdMobManager >.Instance.HideBanner();
	}

	/// <summary>
	/// The event is sent and the banner hidden even when networking_on_select_mode stops at the
	/// hack popup or the flag picker.
	/// </summary>
	void on_select_mode_networking( )
	{
		mode_networking_classic.networking_on_select_mode();
		
		CSingletonMonobehaviour< CUnityServiceManager >.Instance.analytics.send_event( "game_mode", new Dictionary< string, object >{ { "type", "networking classic" } } );
		
		CSingletonMonobehaviour< CAdMobManager >.Instance.HideBanner();
	}

	/// <summary>
	/// If the player is signed in, the leaderboard opens at once. If not, show_leaderboard is
	/// subscribed (removed first so repeated taps do not stack it) and sign-in starts.
	/// </summary>
	void on_rank( )
	{
		if ( CSingletonMonobehaviour< CLeaderboardManager >.Instance.is_signed_in() == true )
		{
			CSingletonMonobehaviour< CLeaderboardManager >.Instance.show();
		}
		else
		{
			GooglePlayConnection.ActionPlayerConnected -= show_leaderboard;
			GooglePlayConnection.ActionPlayerConnected += show_leaderboard;

			CSingletonMonobehaviour< CLeaderboardManager >.Instance.sign_in();
		}
	}

	/// <summary>
	/// Unsubscribes itself so the leaderboard opens only once per sign-in request.
	/// </summary>
	void show_leaderboard( )
	{
		GooglePlayConnection.ActionPlayerConnected -= show_leaderboard;
		CSingletonMonobehaviour< CLeaderboardManager >.Instance.show();
	}

	/// <summary>
	/// Only hides this screen and the banner. No other screen is shown here.
	/// </summary>
	void on_back( )
	{
        CSingletonMonobehaviour< CUIManager >.Instance.hide( UI_STATE.MAIN_MODE );

		CSingletonMonobehaviour< CAdMobManager>.Instance.HideBanner();
	}

	/// <summary>
	/// Delegates to on_back so both back paths behave the same.
	/// </summary>
	void on_backbutton( )
	{
		on_back();
	}
}
