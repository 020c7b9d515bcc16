/*
 * Owns the NGUI screen hierarchy. create_ui instantiates the UI prefab and attaches this manager.
 * initialize, or its frame-by-frame twin initialize_async, then attaches a script to each named
 * child of Anchor_center and registers it both by UI_STATE and by script type. Other code shows
 * and hides screens by state and reaches screen scripts through get_component<T>, so every lookup
 * depends on one of the initialize methods having run first. The manager also maps world positions
 * to UI coordinates and can temporarily override the UIRoot's manual resolution.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class CUIManager : CSingletonMonobehaviour< CUIManager >
{
    /// <summary>
    /// Holds one GameObject per UI_STATE. Dictionary.Add throws on a duplicate key, so each state
    /// can be registered only once.
    /// </summary>
    private Dictionary<UI_STATE, GameObject>             ui_states;
    private Transform                                    root;

    //  UI Auto-Refrerencing
    private Dictionary<Type, GameObject> ui_states_by_type;
    /// <summary>
    /// Taken from the child named "Camera"; world_to_ngui_point uses it to turn viewport points
    /// into UI positions.
    /// </summary>
    public  Camera gui_camera           { get; private set; }
    /// <summary>
    /// Holds the last state passed to show that actually activated a screen. Any hide resets it to
    /// NONE, so it is always NONE after hide_all.
    /// </summary>
    public  UI_STATE latest_opened_ui   { get; private set; }


    public  static void         create_ui()
    {
        // The cast gives null if the loaded asset is not a GameObject. Neither initialize method
        // is called here, so a caller must run one before using show or get_component.
        GameObject object_ui_root = Instantiate( Resources.Load( "Export/UI_2D" ) ) as GameObject;

        object_ui_root.AddComponent<CUIManager>();

        CSingletonMonobehaviour<CGameManager>.Instance.camera_animation( CCameraAnimation.CAMERA_ACTION.MAIN_VIEW );
    }

    public  IEnumerator initialize_async()
    {
        // Clears the UI layer bit from the main camera's mask so UI objects are drawn only by the
        // GUI camera. For example, if "UI" is layer 5, the mask loses bit 1<<5 = 32.
        Camera.main.cullingMask    &= ~( 1 << LayerMask.NameToLayer( "UI" ) );
        
        this.gameObject.AddComponent<CAndroidGameExitManager>().initialize();

        ui_states           = new Dictionary<UI_STATE, GameObject>();
        //  UI Auto-Refrerencing
        this.ui_states_by_type     = new Dictionary<Type, GameObject>();
        // Anchor_center must exist under the UI root; otherwise FindChild returns null and every
        // later find throws.
        this.root           = this.transform.FindChild( "Anchor_center" );
        this.gui_camera     = this.transform.FindChild( "Camera" ).GetComponent<Camera>();

        // Each yield spreads screen creation over separate frames. Unity treats any plain value,
        // these integers included, as a wait of one frame and ignores the number itself.
        yield return 1;
        this.add_object<CMainTop>(UI_STATE.MAIN_TOP, "main_top");

        yield return 2;
        this.add_object<CMainSide>( UI_STATE.MAIN_SIDE, "main_side" );

        yield return 3;
        this.add_object<CMain>( UI_STATE.MAIN, "main" );

        yield return 4;
        this.add_object<CMainRecords>( UI_STATE.MAIN_RECORDS, "main_records" );

        yield return 5;
        this.add_object<CMainList>( UI_STATE.MAIN_LIST, "main_list" );

        yield return 6;
        this.add_object<CMainStart>( UI_STATE.MAIN_START, "main_start" );

        yield return 7;
        this.add_object<CMainFreeGift>( UI_STATE.MAIN_FREEGIFT, "main_freegift" );

        yield return 8;
        // The child name "optioin" must match the prefab's child name exactly, or find throws.
        this.add_object<CMainOption>( UI_STATE.MAIN_OPTION, "optioin" );

        yield return 9;
        this.add_object<CMainOptionLanguage>( UI_STATE.MAIN_OPTION_LANGUAGE, "language" );

        yield return 10;
        this.add_object<CItemPrize>( UI_STATE.ITEM_PRIZE, "item_prize" );

        yield return 11;
        this.add_object<CItemSelect>( UI_STATE.ITEM_SELECT, "item_select" );

        yield return 12;
        this.add_object<CGameResult>( UI_STATE.GAME_RESULT, "game_result" );

        yield return 13;
        this.add_object<CGameTop>( UI_STATE.GAME_TOP, "game_top" );

        yield return 14;
        this.add_object<CGame>( UI_STATE.GAME, "game" );

        yield return 15;
        this.add_object<CPopupLevel>( UI_STATE.POPUP_LEVEL, "popup_level" );
        
        yield return 16;
        this.add_object<CPopupResultOne>( UI_STATE.POPUP_RESULT_ONE, "popup_result_one" );

        yield return 17;
        this.add_object<CPopupResultTwo>( UI_STATE.POPUP_RESULT_TWO, "popup_result_two" );

        yield return 18;
        this.add_object<CPopupResultThree>( UI_STATE.POPUP_RESULT_THREE, "popup_result_three" );

        yield return 19;
        this.add_object<CPopupPostBox>( UI_STATE.POPUP_POST_BOX, "popup_postbox" );

        yield return 20;
        this.add_object<CPopupInvite>( UI_STATE.POPUP_INVITE, "popup_invite" );

        yield return 21;
        this.add_object<CPopupContinue>( UI_STATE.POPUP_CONTINUE, "popup_continue" );

        yield return 22;
        this.add_object<CPopupYouWin>( UI_STATE.POPUP_YOUWIN, "popup_youwin" );

        yield return 23;
        this.add_object<CPopupQuitGame>( UI_STATE.POPUP_QUITGAME, "popup_quitgame" );

        yield return 24;
        this.add_object<CPopupPause>( UI_STATE.POPUP_PAUSE, "popup_pause" );

        yield return 25;
        this.add_object<CPopupSorry>( UI_STATE.POPUP_SORRY, "popup_sorry" );

        yield return 26;
        this.add_object<CScreenshot>( UI_STATE.SCREENSHOT, "screenshot" );

        yield return 27;
        this.add_object<CLoading>( UI_STATE.LOADING, "loading" );

        yield return 28;
        this.add_object<CTutorial>( UI_STATE.TUTORIAL, "tutorial" );

        yield return 29;
        this.add_object<CShop>( UI_STATE.SHOP, "shop2" );

        yield return 30;
        this.add_object<CShopEvent>( UI_STATE.SHOP_EVENT, "shop" );

        yield return 31;
        this.add_object<CShopx2>( UI_STATE.SHOP_X2, "exp" );

        yield return 32;
        this.add_object<CPopupCloudUpload>( UI_STATE.POPUP_CLOUD_UPLOAD, "popup_upload" );

        yield return 33;
        this.add_object<CPopupCloudUploadOk>( UI_STATE.POPUP_CLOUD_UPLOAD_OK, "popup_upload_ok" );

        yield return 34;
        this.add_object<CPopupCloudDownload>( UI_STATE.POPUP_CLOUD_DOWNLOAD, "popup_download" );

        yield return 35;
        this.add_object<CPopupCloudDownloadOk>( UI_STATE.POPUP_CLOUD_DOWNLOAD_OK, "popup_download_ok" );

        yield return 36;
        this.add_object<CMainMode>( UI_STATE.MAIN_MODE, "main_mode" );

        yield return 37;
        this.add_object<CPopupUpgrade>( UI_STATE.POPUP_UPGRADE, "popup_upgrade" );

        yield return 38;
        this.add_object<CPopupDaily>( UI_STATE.POPUP_DAILY, "popup_daily" );

        yield return 39;
        this.add_object<CPopupUpdate>( UI_STATE.POPUP_UPDATE, "popup_update" );

        yield return 40;
        this.add_object<CNetworkingFlag>( UI_STATE.NETWORKING_FLAG, "main_flag" );

        yield return 41;
        this.add_object<CNetworkingLobby>( UI_STATE.NETWORKING_LOBBY, "main_mode_pvp" );

        yield return 42;
        this.add_object<CNetworkingRoom>( UI_STATE.NETWORKING_ROOM, "main_start_pvp" );

        yield return 43;
        this.add_object<CPopupFlag>( UI_STATE.POPUP_FLAG, "popup_flag" );

        yield return 44;
        this.add_object<CPopupFlagOk>( UI_STATE.POPUP_FLAG_OK, "popup_flag_ok" );

        yield return 45;
        this.add_object<CPopupSelectFlag>( UI_STATE.POPUP_SELECT_FLAG, "popup_select_flag" );

        yield return 46;
        this.add_object<CPopupChangeLevel>( UI_STATE.POPUP_CHANGE_LV, "popup_changelv" );

        yield return 47;
        this.add_object<CPopupChangeLevelOk>( UI_STATE.POPUP_CHANGE_LV_OK, "popup_changelv_ok" );

        yield return 48;
        this.add_object<CPopupHack>( UI_STATE.POPUP_HACK, "popup_hack" );

        // One more frame passes after the last screen is added, then every screen is hidden.
        yield return 49;

        // Every registered screen starts inactive; callers show the ones they need.
        this.hide_all();
    }

    /// <summary>
    /// Does the same setup as initialize_async within a single frame. The two lists of add_object
    /// calls must stay identical, or the two paths register different screens.
    /// </summary>
    public  void initialize()
    {
        Camera.main.cullingMask    &= ~( 1 << LayerMask.NameToLayer( "UI" ) );
        
        this.gameObject.AddComponent<CAndroidGameExitManager>().initialize();
        
        ui_states           = new Dictionary<UI_STATE, GameObject>();
        //  UI Auto-Refrerencing
        this.ui_states_by_type     = new Dictionary<Type, GameObject>();
        this.root           = this.transform.FindChild( "Anchor_center" );
        this.gui_camera     = this.transform.FindChild( "Camera" ).GetComponent<Camera>();

        this.add_object<CMainTop>(UI_STATE.MAIN_TOP, "main_top");
        this.add_object<CMainSide>( UI_STATE.MAIN_SIDE, "main_side" );
        this.add_object<CMain>( UI_STATE.MAIN, "main" );
        this.add_object<CMainRecords>( UI_STATE.MAIN_RECORDS, "main_records" );
        this.add_object<CMainList>( UI_STATE.MAIN_LIST, "main_list" );
        this.add_object<CMainStart>( UI_STATE.MAIN_START, "main_start" );
        this.add_object<CMainFreeGift>( UI_STATE.MAIN_FREEGIFT, "main_freegift" );
        this.add_object<CMainOption>( UI_STATE.MAIN_OPTION, "optioin" );
        this.add_object<CMainOptionLanguage>( UI_STATE.MAIN_OPTION_LANGUAGE, "language" );
        this.add_object<CItemPrize>( UI_STATE.ITEM_PRIZE, "item_prize" );
        this.add_object<CItemSelect>( UI_STATE.ITEM_SELECT, "item_select" );
        this.add_object<CGameResult>( UI_STATE.GAME_RESULT, "game_result" );
        this.add_object<CGameTop>( UI_STATE.GAME_TOP, "game_top" );
        this.add_object<CGame>( UI_STATE.GAME, "game" );
        this.add_object<CPopupLevel>( UI_STATE.POPUP_LEVEL, "popup_level" );
        this.add_object<CPopupResultOne>( UI_STATE.POPUP_RESULT_ONE, "popup_result_one" );
        this.add_object<CPopupResultTwo>( UI_STATE.POPUP_RESULT_TWO, "popup_result_two" );
        this.add_object<CPopupResultThree>( UI_STATE.POPUP_RESULT_THREE, "popup_result_three" );
        this.add_object<CPopupPostBox>( UI_STATE.POPUP_POST_BOX, "popup_postbox" );
        this.add_object<CPopupInvite>( UI_STATE.POPUP_INVITE, "popup_invite" );
        this.add_object<CPopupContinue>( UI_STATE.POPUP_CONTINUE, "popup_continue" );
        this.add_object<CPopupYouWin>( UI_STATE.POPUP_YOUWIN, "popup_youwin" );
        this.add_object<CPopupQuitGame>( UI_STATE.POPUP_QUITGAME, "popup_quitgame" );
        this.add_object<CPopupPause>( UI_STATE.POPUP_PAUSE, "popup_pause" );
        this.add_object<CPopupSorry>( UI_STATE.POPUP_SORRY, "popup_sorry" );
        this.add_object<CScreenshot>( UI_STATE.SCREENSHOT, "screenshot" );
        this.add_object<CLoading>( UI_STATE.LOADING, "loading" );
        this.add_object<CTutorial>( UI_STATE.TUTORIAL, "tutorial" );
        this.add_object<CShop>( UI_STATE.SHOP, "shop2" );
        this.add_object<CShopEvent>( UI_STATE.SHOP_EVENT, "shop" );
        this.add_object<CShopx2>( UI_STATE.SHOP_X2, "exp" );
        this.add_object<CPopupCloudUpload>( UI_STATE.POPUP_CLOUD_UPLOAD, "popup_upload" );
        this.add_object<CPopupCloudUploadOk>( UI_STATE.POPUP_CLOUD_UPLOAD_OK, "popup_upload_ok" );
        this.add_object<CPopupCloudDownload>( UI_STATE.POPUP_CLOUD_DOWNLOAD, "popup_download" );
        this.add_object<CPopupCloudDownloadOk>( UI_STATE.POPUP_CLOUD_DOWNLOAD_OK, "popup_download_ok" );
        this.add_object<CMainMode>( UI_STATE.MAIN_MODE, "main_mode" );
        this.add_object<CPopupUpgrade>( UI_STATE.POPUP_UPGRADE, "popup_upgrade" );
        this.add_object<CPopupDaily>( UI_STATE.POPUP_DAILY, "popup_daily" );
        this.add_object<CPopupUpdate>( UI_STATE.POPUP_UPDATE, "popup_update" );

        this.add_object<CNetworkingFlag>( UI_STATE.NETWORKING_FLAG, "main_flag" );
        this.add_object<CNetworkingLobby>( UI_STATE.NETWORKING_LOBBY, "main_mode_pvp" );
        this.add_object<CNetworkingRoom>( UI_STATE.NETWORKING_ROOM, "main_start_pvp" );
        this.add_object<CPopupFlag>( UI_STATE.POPUP_FLAG, "popup_flag" );
        this.add_object<CPopupFlagOk>( UI_STATE.POPUP_FLAG_OK, "popup_flag_ok" );
        this.add_object<CPopupSelectFlag>( UI_STATE.POPUP_SELECT_FLAG, "popup_select_flag" );
        this.add_object<CPopupChangeLevel>( UI_STATE.POPUP_CHANGE_LV, "popup_changelv" );
        this.add_object<CPopupChangeLevelOk>( UI_STATE.POPUP_CHANGE_LV_OK, "popup_changelv_ok" );
        this.add_object<CPopupHack>( UI_STATE.POPUP_HACK, "popup_hack" );
        
        this.hide_all();
    }

    /// <summary>
    /// This variant registers by state only, so an object added through it is not reachable through
    /// get_component.
    /// </summary>
    private void    add_object( UI_STATE state, string ui_name )
    {
        ui_states.Add( state, find( ui_name ) );
    }

    //  UI Auto-Refrerencing
    private void    add_object<T>( UI_STATE state, string ui_name ) where T : Component
    {
        // Adds a new T on every call, so registering the same child twice attaches two components.
        // A missing child makes find throw before anything is registered.
        GameObject target_object = this.find( ui_name ).AddComponent<T>().gameObject;

        ui_states.Add( state, target_object );

        // Keyed by script type, so each script class maps to exactly one screen; registering the
        // same T a second time throws.
        ui_states_by_type.Add( typeof( T ), target_object );
    }

    private GameObject  find( string name )
    {
        // Transform.FindChild looks among the direct children of Anchor_center, or follows a
        // slash-separated path.
        return this.root.FindChild( name ).gameObject;
    }


    private bool    is_exist( UI_STATE state )
    {
        return ui_states.ContainsKey( state );
    }

    public  void    show( UI_STATE state )
    {
        //  If CUIManager doenst has the target gameobject
        if( this.is_exist( state ) == false ) 
        {
            return;
        }

        //  if the gameobject is already showing, then dont need to show again
        if( ui_states[ state ].activeSelf == true )
        {
            // Returns without updating latest_opened_ui, so showing a screen that is already
            // visible does not make it the latest one.
            return;
        }

        //  show the target object
        ui_states[ state ].SetActive( true );

        latest_opened_ui    = state;
    }

    public  void    hide( UI_STATE state )
    {
        //  if has no ui_object, ignore request
        if( this.is_exist( state ) == false )
        {
            return;
        }
        
        //  just hide
        ui_states[ state ].SetActive( false );

        // Resets latest_opened_ui whichever state was hidden, even if a different screen was the
        // one opened last.
        latest_opened_ui    = UI_STATE.NONE;
    }

    public  void    hide_all()
    {
        foreach( KeyValuePair< UI_STATE, GameObject > obj in ui_states )
        {
            // hide only deactivates the object and never changes the dictionary, so enumerating
            // ui_states during the loop does not invalidate it.
            this.hide( obj.Key );
        }
    }

    public  GameObject  get_object( UI_STATE state )
    {
        if( this.is_exist( state ) == false )
        {
            // Returns null for unregistered states, so callers must check the result.
            return null;
        }

        return ui_states[ state ];
    }

    //  UI Auto-Refrerencing
    public  T   get_component< T >() where T : Component
    {
        if( this.ui_states_by_type.ContainsKey( typeof( T ) ) == false )
        {
            // Returns null when T was never registered through add_object<T>. Before
            // initialization, ui_states_by_type itself is null and ContainsKey throws.
            return null;
        }

        return this.ui_states_by_type[ typeof( T ) ].GetComponent< T >();
    }


    private string      make_error_log( string[] path )
    {   
        // Joins the words with a trailing slash after each one; for example, {"root","main"} gives
        // "root/main/", and an empty array gives an empty string.
        string target   = string.Empty;

        foreach( string word in path )
        {
            target  += string.Format( "{0}/", word );
        }
        
        return target;
    }

    public  static void     add_button_event( GameObject obj, GameObject target, string function_name )
    {
        // Uses OnClick as the default trigger.
        add_button_event( obj, target, function_name, UIButtonMessage.Trigger.OnClick );
    }

    public  static void     add_button_event( GameObject obj, GameObject target, string function_name, UIButtonMessage.Trigger trigger )
    {
        //  Just add kind of.... trigger event
        //  in GO button "UIButtonMessage"
        if( obj == null )
        {
            // A null button is ignored without any error.
            return;
        }

        // Adds a new UIButtonMessage on every call, so wiring the same button twice sends the
        // message twice per trigger.
        UIButtonMessage button_message  = obj.AddComponent<UIButtonMessage>();
        button_message.target           = target;
        button_message.functionName     = function_name;
        button_message.trigger          = trigger; 
    }

    public  bool has_created( UI_STATE state )
    {
        return ui_states.ContainsKey( state );
    }

    public  Vector3 world_to_ngui_point( Vector3 position )
    {
        Vector3 viewport_point      = Camera.main.WorldToViewportPoint( position );
        float   center_gap_value    = 50f;
        // Turns a 50-pixel margin into viewport units; for example, with a width of 1000 the
        // margin is 0.05. Only the left edge (x at least the margin) and the top edge (y at most 1
        // minus the margin) are clamped.
        float   padding_value_width = 1f / Screen.width * center_gap_value;
        float   padding_value_height= 1f / Screen.height * center_gap_value;
        viewport_point.x            = Mathf.Max( 0f + padding_value_width, viewport_point.x );
        viewport_point.y            = Mathf.Min( 1f - padding_value_height, viewport_point.y );
        Vector3 world_point         = this.gui_camera.ViewportToWorldPoint( viewport_point );
        // Setting z to 0 places the point on the UI plane whatever the GUI camera's depth.
        world_point.z               = 0f;

        return world_point;
    }

    private int                     prev_ngui_width;
    private int                     prev_ngui_height;

    public  void    change_resolution( int width, int height )
    {
        UIRoot ui_root              = GetComponent< UIRoot >();

        // Each call overwrites the saved size. Calling it twice, for example first with 800×600
        // and then with 1024×768, saves 800×600, so restore_resolution returns to the first
        // override rather than the original size.
        this.prev_ngui_width         = ui_root.manualWidth;
        this.prev_ngui_height        = ui_root.manualHeight;
        ui_root.manualWidth         = width;
        ui_root.manualHeight        = height;
    }

    public  void    restore_resolution()
    {
        UIRoot ui_root              = GetComponent< UIRoot >();

        // If change_resolution was never called, both saved fields are still 0 and are written
        // back as 0.
        ui_root.manualWidth         = prev_ngui_width;
        ui_root.manualHeight        = prev_ngui_height;
    }
}
