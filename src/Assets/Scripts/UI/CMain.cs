/*
 * Runs the main lobby screen: it shows the mounted character and bat with their level, power and
 * experience bars, the buff icons, the ranking tier and the country flag, and it sends each lobby
 * button to another screen. The static show hides every UI state, opens the five main-screen
 * states and refreshes each, then may open a win popup or the tutorial. refresh also sets cameras,
 * background sound, ads and several game-manager checks, so it runs on every return to the lobby.
 * The leaderboard and achievement buttons sign in first when needed and open the board from a
 * one-shot connection callback.
 */
using UnityEngine;

public class CMain : MonoBehaviour
{
    MountInfo        info_character;                    //  캐릭터 정보
    MountInfo        info_bat          ;                //  배트 정보
    MountInfoSlider  info_character_slider;             //  캐릭터 경험치 슬라이더
    MountInfoSlider  info_bat_slider;                   //  배트 경험치 슬라이더

    Transform[] buffs;

    public CNetworkingTier tier;
    public UISprite nation;

    private void Awake()
    {
        // The info label and the experience slider for each mount are built from the same child
        // transform.
        info_character = new MountInfo(transform.FindChild("info_character"));
        info_bat = new MountInfo(transform.FindChild("info_bat"));
        info_character_slider = new MountInfoSlider(transform.FindChild("info_character"));
        info_bat_slider = new MountInfoSlider(transform.FindChild("info_bat"));
        // Exactly two buff slots are found by name and handed to the game manager in refresh.
        buffs = new Transform[2]{transform.FindChild("buff1"), transform.FindChild("buff2")};
        Transform target = transform.FindChild("class");
        // The tier widget is built from the "txt" label, its "class_lv" child and the "rookie"
        // object under "class".
        tier = new CNetworkingTier(target.FindChild("txt"), target.FindChild("txt").FindChild("class_lv"), target.FindChild("rookie"));
        nation = transform.FindChild("info_character").FindChild("flag").GetComponent<UISprite>();
        // The flag stays hidden from Awake on.
        nation.gameObject.SetActive(false);


        // Each string names the handler method below that the button reaches.
        CUIManager.add_button_event(transform.FindChild("play").gameObject,                 this.gameObject, "on_play");
        CUIManager.add_button_event(transform.FindChild("button_character").gameObject,     this.gameObject, "on_character");
        CUIManager.add_button_event(transform.FindChild("button_bat").gameObject,           this.gameObject, "on_bat");
        CUIManager.add_button_event(transform.FindChild("button_item").gameObject,          this.gameObject, "on_item");
        CUIManager.add_button_event(transform.FindChild("button_rank").gameObject,          this.gameObject, "on_rank");
        CUIManager.add_button_event(transform.FindChild("button_achive").gameObject,          this.gameObject, "on_achive");
        CUIManager.add_button_event(transform.FindChild("button_sound").gameObject,         this.gameObject, "on_sound");
        CUIManager.add_button_event(transform.FindChild("button_share").gameObject,         this.gameObject, "on_share");
        CUIManager.add_button_event(transform.FindChild("button_shop").gameObject,          this.gameObject, "on_shop");
        CUIManager.add_button_event(transform.FindChild("button_event").gameObject,          this.gameObject, "on_event");
        CUIManager.add_button_event(transform.FindChild("button_x2").gameObject,          this.gameObject, "on_shop_x2");

    }

    public void refresh()
    {
        // Turns the UI manager's root to -90 degrees on Y and limits the main camera to the "Char"
        // layer.
        CSingletonMonobehaviour<CUIManager>.Instance.transform.localEulerAngles = new Vector3(0f, -90f, 0f);
        Camera.main.cullingMask = LayerMask.GetMask(new string[] { "Char" });

        // The mounted character and bat indices drive both the name, level and power labels and
        // the experience sliders.
        int character_idx = CSingleton<CUserManager>.Instance.owner.item_manager.mount_items[ITEM_TYPE.CHARACTER];
        info_character.refresh(character_idx);

        int bat_idx = CSingleton<CUserManager>.Instance.owner.item_manager.mount_items[ITEM_TYPE.BAT];
        info_bat.refresh(bat_idx);


        info_character_slider.refresh(character_idx);
        info_bat_slider.refresh(bat_idx);

        CSingletonMonobehaviour<CGameManager>.Instance.update_ui_buff_info(buffs, false);

        CCameraRoot_UI_3D.trans.gameObject.SetActive(false);
        CCameraRoot_UI_BACK.trans.gameObject.SetActive(true);

        // The lobby sound is started only when it is not already playing, so repeated refreshes do
        // not restart it.
        if (!CSingletonMonobehaviour<CSoundManager>.Instance.is_playing("BG_PEOPLE_PLAYING_02"))
        {
            CSingletonMonobehaviour<CSoundManager>.Instance.pause_bgm();
            CSingletonMonobehaviour<CSoundManager>.Instance.play("BG_PEOPLE_PLAYING_02");
        }

        // Every fifth finished game shows one full-screen ad: a count of 5 resets to 0 and shows
        // the ad, while 4 shows nothing; the banner is hidden either way.
        if (5 <= CSingletonMonobehaviour<CGameManager>.Instance.game_play_count)
        {
            CSingletonMonobehaviour<CGameManager>.Instance.game_play_count = 0;

            CSingletonMonobehaviour<CAdMobManager>.Instance.ShowInterstitial();
        }
        CSingletonMonobehaviour<CAdMobManager>.Instance.HideBanner();

        CSingletonMonobehaviour<CGameManager>.Instance.check_refactoring_user_data();
        CSingletonMonobehaviour<CGameManager>.Instance.check_mission_completed();
        CSingletonMonobehaviour<CGameManager>.Instance.check_app_version();

        // The tier is shown with the rank only when hk_token is non-empty; a null or empty token
        // hides it.
        if (string.IsNullOrEmpty(CSingletonMonobehaviour<CApiUser>.Instance.hk_token))
        {
            tier.hide();
        }
        else
        {
            tier.show(CSingletonMonobehaviour<CApiUser>.Instance.rank);
        }

        CSingletonMonobehaviour<CPlayManager>.Instance.initialize();
    }

    public static void show()
    {
        // Clearing all states first leaves only the main-screen states opened below visible.
        CSingletonMonobehaviour<CUIManager>.Instance.hide_all();

        CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.MAIN_TOP);
        CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.MAIN_SIDE);
        CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.MAIN);
        CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.MAIN_RECORDS);
        CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.MAIN_LIST);

        // Each refresh runs after its state is shown, in the same order as the show calls.
        CSingletonMonobehaviour<CUIManager>.Instance.get_component<CMainTop>().refresh();
        CSingletonMonobehaviour<CUIManager>.Instance.get_component<CMainSide>().refresh();
        CSingletonMonobehaviour<CUIManager>.Instance.get_component<CMain>().refresh();
        CSingletonMonobehaviour<CUIManager>.Instance.get_component<CMainRecords>().refresh();
        CSingletonMonobehaviour<CUIManager>.Instance.get_component<CMainList>().refresh();

        // The win popup opens when the Facebook rank number has dropped below its previous value,
        // for example from 5 to 3.
        if (CSingletonMonobehaviour<CFacebookManager>.Instance.rank < CSingletonMonobehaviour<CFacebookManager>.Instance.prev_rank)
        {
            CPopupYouWin.show();
        }

        // The tutorial opens while the owner's game_tutorial flag is false.
        if (!CSingleton<CUserManager>.Instance.owner.game_tutorial)
        {
            CTutorial.show();
        }
    }

    void on_video_ads()
    {
    }

    void on_like()
    {

    }

    void on_play()
    {
        CMainMode.show();
    }

    /// <summary>
    /// Opens character selection with the 3D camera set to the inventory view and both camera roots
    /// on.
    /// </summary>
    void on_character()
    {             
        CItemSelect.show(CItemSelect.SHOP_TYPE.CHARACTER);
        CCameraRoot_UI_3D.Instance.set_view(CCameraRoot_UI_3D.CameraView.INVENTORY);
        CCameraRoot_UI_3D.trans.gameObject.SetActive(true);
        CCameraRoot_UI_BACK.trans.gameObject.SetActive(true);

        Camera.main.cullingMask = LayerMask.GetMask(new string[] { "" });
    }

    void on_bat()
    {
        CItemSelect.show(CItemSelect.SHOP_TYPE.BAT);
        CCameraRoot_UI_3D.Instance.set_view(CCameraRoot_UI_3D.CameraView.INVENTORY);
        CCameraRoot_UI_3D.trans.gameObject.SetActive(true);
        CCameraRoot_UI_BACK.trans.gameObject.SetActive(true);

        Camera.main.cullingMask = LayerMask.GetMask(new string[]{""});
    }


    /// <summary>
    /// Opens the prize screen with the 3D camera in prize view, and pauses the background music.
    /// </summary>
    void on_item()
    {
        CItemPrize.show();
        CCameraRoot_UI_3D.Instance.set_view(CCameraRoot_UI_3D.CameraView.PRIZE);
        CCameraRoot_UI_3D.trans.gameObject.SetActive(true);
        CCameraRoot_UI_BACK.trans.gameObject.SetActive(true);

        Camera.main.cullingMask = LayerMask.GetMask(new string[] { "" });

        CSingletonMonobehaviour<CSoundManager>.Instance.pause_bgm();
    }

    /// <summary>
    /// If not signed in, the handler is removed before it is added so that repeated taps leave a
    /// single subscription, and sign-in is started.
    /// </summary>
    void on_rank()
    {
        if (CSingletonMonobehaviour<CLeaderboardManager>.Instance.is_signed_in())
        {
            CSingletonMonobehaviour<CLeaderboardManager>.Instance.show();
        }
        else
        {
            GooglePlayConnection.ActionPlayerConnected -= show_leaderboard;
            GooglePlayConnection.ActionPlayerConnected += show_leaderboard;

            CSingletonMonobehaviour<CLeaderboardManager>.Instance.sign_in();
        }
    }

    void on_achive()
    {
        if (CSingletonMonobehaviour<CAchievementManager>.Instance.is_signed_in())
        {
            CSingletonMonobehaviour<CAchievementManager>.Instance.show();
        }
        else
        {
            GooglePlayConnection.ActionPlayerConnected -= show_achievements;
            GooglePlayConnection.ActionPlayerConnected += show_achievements;

            CSingletonMonobehaviour<CAchievementManager>.Instance.sign_in();
        }
    }

    /// <summary>
    /// Unsubscribes itself before showing the board, so one sign-in opens the board once.
    /// </summary>
    void show_leaderboard()
    {
        GooglePlayConnection.ActionPlayerConnected -= show_leaderboard;
        CSingletonMonobehaviour<CLeaderboardManager>.Instance.show();
    }

    /// <summary>
    /// Unsubscribes itself first, so one connection opens achievements once.
    /// </summary>
    void show_achievements()
    {
        GooglePlayConnection.ActionPlayerConnected -= show_achievements;
        CSingletonMonobehaviour<CAchievementManager>.Instance.show();
    }

    void on_sound()
    {
        CMainOption.show();

        Camera.main.cullingMask = LayerMask.GetMask(new string[] { "" });
    }

    void on_share()
    {
        CSingletonMonobehaviour<CGameManager>.Instance.on_share(SHARE_TYPE.CHARACTER, CHARACTER_ANCHOR.CENTER);
    }

    void on_shop()
    {
        CShopEvent.show();
    }

    void on_event()
    {
        CPopupDaily.show();
    }


    void on_shop_x2()
    {
        CShopx2.show();
    }
}
