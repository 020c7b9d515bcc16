using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class CGameManager : CSingletonMonobehaviour<CGameManager>
{
    public enum GAME_STATE : byte
    {
        NOT_PLAYING,
        PLAYING
    };

    [SerializeField]
    CStadiumScoreboard stadium_scoreboard;

    [SerializeField]
    CCapturePhoto capture_photo;

    [SerializeField]
    CCaptureScreenshot capture_screenshot;

	AndroidPermission permission;

    public CGameManager.GAME_STATE game_state { get; set; }
    public int game_play_count { get; set; }

    public CSOGameSettings cso_game_settings { get; private set; }
    
    private bool initialize = false;

    IEnumerator routine_initialize_async()
    {
		yield return new WaitForEndOfFrame();
		CSingleton<CUserManager>.Instance.owner.initialize(CSingleton<CSaveFileManager>.Instance.load());
        CSingletonMonobehaviour<CLoadingScreen>.Instance.update_progress(0.05f);
        
        yield return new WaitForEndOfFrame();
		CSingletonMonobehaviour<CTableManager>.Instance.initialize();
        CSingletonMonobehaviour<CLoadingScreen>.Instance.update_progress(0.08f);
        
        yield return new WaitForEndOfFrame();
        TextAsset languages = Resources.Load<TextAsset>("tables/Localization");
		Localization.LoadCSV(languages, false);

        CSingletonMonobehaviour<CLoadingScreen>.Instance.update_progress(0.1f);
        
        yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		CSingletonMonobehaviour<CQualityManager>.Instance.initialize(CSingleton<CUserManager>.Instance.owner.option_low_quality);

        yield return new WaitForEndOfFrame();
		CSingletonMonobehaviour<CSoundManager>.Instance.initialize(CSingletonMonobehaviour<CTableManager>.Instance.sound, CSingleton<CUserManager>.Instance.owner.option_sound);

        yield return new WaitForEndOfFrame();
		CSingletonMonobehaviour<CEffectManager>.Instance.initialize();

        CSingletonMonobehaviour<CLoadingScreen>.Instance.update_progress(0.12f);
        
        yield return new WaitForEndOfFrame();
		CSingletonMonobehaviour<CCharacterResourceManager>.Instance.initialize();

        CSingletonMonobehaviour<CLoadingScreen>.Instance.update_progress(0.14f);
        
        yield return new WaitForEndOfFrame();
        CSingletonMonobehaviour<CCharacterManager>.Instance.initalize();
        
        CSingletonMonobehaviour<CLoadingScreen>.Instance.update_progress(0.16f);

        yield return new WaitForEndOfFrame();
        CSingletonMonobehaviour<CGachaManager>.Instance.initialize();
        
        CSingletonMonobehaviour<CLoadingScreen>.Instance.update_progress(0.18f);

        yield return new WaitForEndOfFrame();
		CSingletonMonobehaviour<CFacebookManager>.Instance.initialize();

        CSingletonMonobehaviour<CLoadingScreen>.Instance.update_progress(0.2f);
        
        yield return new WaitForEndOfFrame();
        CSingletonMonobehaviour<CBallObjectPool>.Instance.initialize();
        
        CSingletonMonobehaviour<CLoadingScreen>.Instance.update_progress(0.25f);

        yield return new WaitForEndOfFrame();
        this.cso_game_settings = CSOGameSettings.get_instance();
        
        CSingletonMonobehaviour<CLoadingScreen>.Instance.update_progress(0.3f);

        yield return new WaitForEndOfFrame();
        CSingletonMonobehaviour<CInAppPurchaseManager>.Instance.initialize();
        
        CSingletonMonobehaviour<CLoadingScreen>.Instance.update_progress(0.35f);
        
        yield return new WaitForEndOfFrame();
        CSingletonMonobehaviour<CUnityServiceManager>.Instance.initialize(UNITY_SERVICE.ADS);
        
        CSingletonMonobehaviour<CLoadingScreen>.Instance.update_progress(0.4f);
        
        yield return new WaitForEndOfFrame();
        CSingletonMonobehaviour<CUnityServiceManager>.Instance.initialize(UNITY_SERVICE.ANALYTICS);

        CSingletonMonobehaviour<CLoadingScreen>.Instance.update_progress(0.45f);
        
        yield return new WaitForEndOfFrame();
		CSingletonMonobehaviour<CAdColonyManager>.Instance.initialize();
        
        CSingletonMonobehaviour<CLoadingScreen>.Instance.update_progress(0.5f);
        
        yield return new WaitForEndOfFrame();
		CSingletonMonobehaviour<CVungleManager>.Instance.initialize();
        
        CSingletonMonobehaviour<CLoadingScreen>.Instance.update_progress(0.55f);
        
        yield return new WaitForEndOfFrame();
		CSingletonMonobehaviour<CAdMobManager>.Instance.initialize ();
		
		CSingletonMonobehaviour<CLoadingScreen>.Instance.update_progress(0.6f);
		
		yield return new WaitForEndOfFrame();
		CSingletonMonobehaviour<CAdMobManager>.Instance.CreateBanner (TextAnchor.LowerCenter, GADBannerSize.BANNER);
		
		CSingletonMonobehaviour<CLoadingScreen>.Instance.update_progress(0.65f);
		
		yield return new WaitForEndOfFrame();
		CSingletonMonobehaviour<CAdMobManager>.Instance.LoadInterstitial ();
		
		CSingletonMonobehaviour<CLoadingScreen>.Instance.update_progress(0.7f);
        
        yield return new WaitForEndOfFrame();
		CSingletonMonobehaviour<CLoadingScreen>.Instance.update_progress(0.72f);
		
		yield return new WaitForEndOfFrame();
        CSingletonMonobehaviour<CLoadingScreen>.Instance.update_progress(0.74f);

        yield return new WaitForEndOfFrame();
        CSingletonMonobehaviour<CPlayFabManager>.Instance.login();
        CSingletonMonobehaviour<CLoadingScreen>.Instance.update_progress(0.76f);
        
        yield return new WaitForEndOfFrame();
        CSingletonMonobehaviour<CPlayManager>.Instance.GetComponent<CBonusObjectManager>().load();
        CSingletonMonobehaviour<CLoadingScreen>.Instance.update_progress(0.77f);
        
        yield return new WaitForEndOfFrame();
        this.GetComponent<CCameraAnimation>().initialize();
        CSingletonMonobehaviour<CLoadingScreen>.Instance.update_progress(0.78f);
        
        yield return new WaitForEndOfFrame();
		CUIManager.create_ui();
        CSingletonMonobehaviour<CLoadingScreen>.Instance.update_progress(0.8f);
        
        yield return new WaitForEndOfFrame();
        float start_progress = 0.8f;
        int iterationProgress = 0;
        IEnumerator ui_routine = CSingletonMonobehaviour<CUIManager>.Instance.initialize_async();
        while (ui_routine.MoveNext())
        {
            iterationProgress = (int)ui_routine.Current;

            float progress = iterationProgress / 49.0f;
            progress *= 0.2f;
            progress += start_progress;

            CSingletonMonobehaviour<CLoadingScreen>.Instance.update_progress(progress);
            yield return new WaitForEndOfFrame();
        }

        CSingletonMonobehaviour<CLoadingScreen>.Instance.update_progress(1.0f);
        
        yield return new WaitForEndOfFrame();
        CSingletonMonobehaviour<CLoadingScreen>.Instance.destroy();

        CMain.show();

        CSingletonMonobehaviour<CPlayManager>.Instance.instance_hitter();

		yield return new WaitForEndOfFrame();
		CSingletonMonobehaviour<CApiUser>.Instance.initialize ();

		if (!SA_Singleton<GooglePlayConnection>.Instance.IsConnected)
		{
			SA_Singleton<GooglePlayConnection>.Instance.Connect();
		}

		#if !UNITY_EDITOR
		permission = new AndroidPermission();
		permission.Init();
		#endif

        this.reset();
    }

    void Awake()
    {
        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        this.game_play_count = 0;

        CLoadingScreen.create_ui();
    }
    
    void Update()
    {
        if (false == this.initialize)
        {
            this.initialize = true;
            this.StartCoroutine("routine_initialize_async");
        }
    }

    public void reset()
    {
        this.game_state = CGameManager.GAME_STATE.NOT_PLAYING;
        this.StopAllCoroutines();
    }

    #region CAMERA ANIMATION	
	public void camera_shake() 
	{ 
		this.GetComponent<CCameraShake>().begin_shake(); 
	}

    public void camera_animation(CCameraAnimation.CAMERA_ACTION action)
    {
        this.GetComponent<CCameraAnimation>().play(action);
    }

    public void camera_animation_stop_all()
    {
        this.GetComponent<CCameraAnimation>().stop_all();
    }

    public void camera_animation_vibrate(float delay)
    {
        this.StartCoroutine(routine_camera_animation_vibrate(delay));
    }

    IEnumerator routine_camera_animation_vibrate(float delay)
    {
        yield return new WaitForSeconds(delay);
        CVibrate.play();
    }

    float zoom_from = -1;   // the field of view a running zoom returns to

    public void zoom_out()
    {
        StopCoroutine("routine_zoom_fov");
        if (zoom_from >= 0) Camera.main.fieldOfView = zoom_from;
        StartCoroutine("routine_zoom_fov");
    }

    private IEnumerator routine_zoom_fov()
    {
        float from = Camera.main.fieldOfView;
        zoom_from = from;
        float to = from + 10.0f;
        float duration = 0.5f;
        float begin = Time.time;

        while (true)
        {
            float elapsed_time = Time.time - begin;
            if (elapsed_time > duration)
                break;

            Camera.main.fieldOfView = EasingUtil.easeOutQuint(from, to, elapsed_time / duration);

            yield return null;
        }

        begin = Time.time;
        duration = 0.2f;
        while (true)
        {
            float elapsed_time = Time.time - begin;
            if (elapsed_time > duration)
                break;

            Camera.main.fieldOfView = EasingUtil.easeOutExpo(to, from, elapsed_time / duration);

            yield return null;
        }

        Camera.main.fieldOfView = from;
        zoom_from = -1;
    }
    #endregion

    #region SCORE		
	public void update_stadium_screen_photo()
    {
        capture_photo.gameObject.SetActive(true);
        CCapturePhoto.OnCapturePhotoFinished = on_update_stadium_screen_photo_callback;
        capture_photo.capture();
    }

    private void on_update_stadium_screen_photo_callback()
    {
        Texture2D cap = capture_photo.get_photo();
        stadium_scoreboard.set_user_photo(cap);
        capture_photo.gameObject.SetActive(false);
    }

    public void update_stadium_user_profile(string user_name)
    {
        stadium_scoreboard.set_user_profile(user_name);
    }

    public void update_stadium_user_logest(int distance)
    {
        stadium_scoreboard.set_user_logest(distance);
    }
    #endregion

    #region SHARE
    public void on_share(SHARE_TYPE type, CHARACTER_ANCHOR anchor)
    {
		#if !UNITY_EDITOR

		string[] deniedPermissions = new string[0];
		deniedPermissions = permission.DeninedPermissions(new string[] { "android.permission.READ_EXTERNAL_STORAGE", "android.permission.WRITE_EXTERNAL_STORAGE", "android.permission.GET_ACCOUNTS" });

		//거부당한 것이 하나라도 있다면 권한을 승인 창 띄우기
		if (deniedPermissions != null && deniedPermissions.Length > 0)
		{
			for(int i=0; i<deniedPermissions.Length; i++)
			{
				if (Localization.language == "Korean") {
					if (deniedPermissions [i].Contains ("READ_EXTERNAL_STORAGE")) {
						permission.ShowDialog(deniedPermissions[i], 0, "공유를 위한 승인", "공유를 위한 스크린샷을 가져오는 승인이 필요합니다.");
					} else if (deniedPermissions [i].Contains ("GET_ACCOUNTS")) {
						permission.ShowDialog(deniedPermissions[i], 0, "공유를 위한 승인", "공유를 위한 전달될 주소록 승인이 필요합니다.");
					}
				} else {
					if (deniedPermissions [i].Contains ("READ_EXTERNAL_STORAGE")) {
						permission.ShowDialog(deniedPermissions[i], 0, "Permission to share", "Permissions needed to get Screenshot to share");
					}
					else if (deniedPermissions [i].Contains ("GET_ACCOUNTS")) {
						permission.ShowDialog(deniedPermissions[i], 0, "Permission to share", "Permissions needed to get Contact List to share");
					}
				}
			}
			return;
		}

		#endif

        capture_screenshot.gameObject.SetActive(true);
        CScreenshot.show(type);

        CCaptureScreenshot.OnCaptureScreenShotFinished = on_share_callback;
        capture_screenshot.capture(anchor);
    }

    private void on_share_callback()
    {
        string imgPath = string.Format("{0}/screen.jpg", CMirotraUtility.get_documents_path());
        byte[] image_bytes = capture_screenshot.get_photo().EncodeToJPG(100);
        System.IO.File.WriteAllBytes(imgPath, image_bytes);
		
		if(this.cso_game_settings.inapp_billing_type==CSOGameSettings.INAPP_BILLING_TYPE.GOOGLE_STORE)
		{
			CMirotraUtility.share_image_from(imgPath, "https://play.google.com/store/apps/details?id=YOUR_APP_ID");
		}
		else if(this.cso_game_settings.inapp_billing_type==CSOGameSettings.INAPP_BILLING_TYPE.ONE_STORE)
		{
			CMirotraUtility.share_image_from(imgPath, "onestore://common/product/YOUR_PRODUCT_ID?view_type=1");
		}
		capture_screenshot.gameObject.SetActive(false);
        CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.SCREENSHOT);
    }
    #endregion

    #region SAVE
    public void rewards_of_level_up()
	{
		RefLevel next_level = RefLevel.get_level(CSingleton<CUserManager>.Instance.owner.exp);

		CSingleton<CUserManager>.Instance.owner.update_level(next_level.level);
		CSingleton<CUserManager>.Instance.owner.update_gold(next_level.coin);
		CSingleton<CUserManager>.Instance.owner.update_rune(next_level.rune_small + next_level.rune_big);

		string save_string = CSingleton<CUserManager>.Instance.owner.ToString();
		CSingleton<CSaveFileManager>.Instance.save(save_string);
	}

	public void level_up_of_item_mastery(int idx, int remain_exp)
	{
		CSingleton<CUserManager>.Instance.owner.item_manager.inventory.add(idx, 1);
		CSingleton<CUserManager>.Instance.owner.item_manager.item_option_container.set_option(idx, "exp", (short)remain_exp, true);

		string save_string = CSingleton<CUserManager>.Instance.owner.ToString();
		CSingleton<CSaveFileManager>.Instance.save(save_string);
	}

    public void check_refactoring_user_data()
    {
        // 데일리 보상
        if (CSingleton<CUserManager>.Instance.owner.rune == -1)
        {
            CPopupDaily.show();

            int num = 0;
            for (int i = 0; i < CSingleton<CUserManager>.Instance.owner.level; i++)
            {
                int one_rune = CSingletonMonobehaviour<CTableManager>.Instance.levels[i].rune_small + CSingletonMonobehaviour<CTableManager>.Instance.levels[i].rune_big;
                num = num + one_rune;
            }
            CSingleton<CUserManager>.Instance.owner.update_rune(num + 1);

            //save 
            string save_string = CSingleton<CUserManager>.Instance.owner.ToString();
            CSingleton<CSaveFileManager>.Instance.save(save_string);
        }

        //점수 보상
        if (CSingleton<CUserManager>.Instance.owner.mode_one_out_high_score == -1)
        {
            CSingleton<CUserManager>.Instance.owner.update_mode_one_out_high_score(CSingleton<CUserManager>.Instance.owner.best_combo);
            CSingleton<CUserManager>.Instance.owner.update_best_combo(0, true);

            //save 
            string save_string = CSingleton<CUserManager>.Instance.owner.ToString();
            CSingleton<CSaveFileManager>.Instance.save(save_string);
        }
    }
    #endregion

    public void check_mission_completed()
    {
        if (0 < CSingletonMonobehaviour<CLocalEventDailyMissionManager>.Instance.daily_mission_data.complete_list.Count)
        {
            CSingletonMonobehaviour<CUIManager>.Instance.get_object(UI_STATE.MAIN).transform.FindChild("button_event").FindChild("ok").gameObject.SetActive(true);
        }
        else
        {
            CSingletonMonobehaviour<CUIManager>.Instance.get_object(UI_STATE.MAIN).transform.FindChild("button_event").FindChild("ok").gameObject.SetActive(false);
        }
    }

    public void check_app_version()
    {
        if (false == string.IsNullOrEmpty(CSingletonMonobehaviour<CPlayFabManager>.Instance.latest_version))
        {
            int versionNum = int.Parse(CSingletonMonobehaviour<CPlayFabManager>.Instance.latest_version);
            int versionCode = cso_game_settings.bundle_code_android;

            if (versionCode < versionNum)
            {
                if (CSingletonMonobehaviour<CUIManager>.Instance.get_component<CPopupUpdate>().show_this_popup == false)
                {
                    CPopupUpdate.show();
                }
            }
        }
    }

    public void update_ui_buff_info(Transform[] buff, bool show_use_item = false)
    {
        buff[0].gameObject.SetActive(false);
        buff[1].gameObject.SetActive(false);

        //총 2개 (신규 육성 베트 800001, 800002)
        int index = 0;
        string resRow = string.Empty;

        if (show_use_item)
        {
            if (CSingletonMonobehaviour<CPlayManager>.Instance.will_consume_item_idx.Contains(800002))
            {
                if (CSingletonMonobehaviour<CTableManager>.Instance.items.ContainsKey(800002))
                {
                    resRow = CSingletonMonobehaviour<CTableManager>.Instance.items[800002].resource_name;
                }
                buff[index].FindChild("img").GetComponent<UISprite>().spriteName = resRow;
                buff[index].FindChild("img").GetComponent<UISprite>().MakePixelPerfect();

                buff[index].gameObject.SetActive(true);

                index++;
            }
            if (CSingletonMonobehaviour<CPlayManager>.Instance.will_consume_item_idx.Contains(800001))
            {
                if (CSingletonMonobehaviour<CTableManager>.Instance.items.ContainsKey(800001))
                {
                    resRow = CSingletonMonobehaviour<CTableManager>.Instance.items[800001].resource_name;
                }
                buff[index].FindChild("img").GetComponent<UISprite>().spriteName = resRow;
                buff[index].FindChild("img").GetComponent<UISprite>().MakePixelPerfect();

                buff[index].gameObject.SetActive(true);

                index++;
            }
        }
        else
        {
            foreach (KeyValuePair<int, short> data in CSingleton<CUserManager>.Instance.owner.item_manager.inventory.get_buff_items(ITEM_TYPE.BUFF))
            {
                if (CSingletonMonobehaviour<CTableManager>.Instance.items.ContainsKey(data.Key))
                {
                    resRow = CSingletonMonobehaviour<CTableManager>.Instance.items[data.Key].resource_name;
                }
                buff[index].FindChild("img").GetComponent<UISprite>().spriteName = resRow;
                buff[index].FindChild("img").GetComponent<UISprite>().MakePixelPerfect();
                buff[index].FindChild("no").GetComponent<UILabel>().text = data.Value.ToString();
                buff[index].gameObject.SetActive(true);

                index++;
            }
        }
    }

    public void select_buff_item()
    {
        if (CSingleton<CUserManager>.Instance.owner.item_manager.inventory.have(800002))
        {
            CSingletonMonobehaviour<CPlayManager>.Instance.will_consume_item_idx.Add(800002);
        }
        if (CSingleton<CUserManager>.Instance.owner.item_manager.inventory.have(800001))
        {
            CSingletonMonobehaviour<CPlayManager>.Instance.will_consume_item_idx.Add(800001);
        }
    }

    public void use_buff_item()
    {
        if (CSingleton<CUserManager>.Instance.owner.item_manager.inventory.have(800002))
        {
            CSingleton<CUserManager>.Instance.owner.item_manager.decrease_item(800002);
        }
        if (CSingleton<CUserManager>.Instance.owner.item_manager.inventory.have(800001))
        {
            CSingleton<CUserManager>.Instance.owner.item_manager.decrease_item(800001);
        }

        string save_string = CSingleton<CUserManager>.Instance.owner.ToString();
        CSingleton<CSaveFileManager>.Instance.save(save_string);
    }

    public void hit_adballoon(GameObject hit_object, float sync)
    {
        StartCoroutine(routine_hit_adballoon(hit_object, sync));
    }

    IEnumerator routine_hit_adballoon(GameObject hit_object, float sync)
    {
        yield return new WaitForSeconds(sync);
        hit_object.GetComponent<CObstacleMovement>().on_broken(hit_object.transform.position);
    }

}
