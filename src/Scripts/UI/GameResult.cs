/*
 * Fills and runs the end-of-game result panel. Awake caches labels and sprites from the child
 * objects and binds the buttons. The static show switches the UI to the game top and result
 * panels, then calls refresh. refresh reads the finished play record from CPlayManager and
 * branches on single play versus PvP and on game mode. While an event period runs, refresh moves
 * the consumable item bar and buff slots from CGameTop onto this panel, and Update moves them back
 * once the event time ends. The x2 and x3 buttons play a rewarded video; its completion callback
 * credits the extra reward, saves the user data and animates the label.
 */
using UnityEngine;
using System.Collections;

public class CGameResult : MonoBehaviour 
{
	// Score
	private UILocalize	score_title;
	private UILabel		score;
	private UISprite	score_new;
	private UILabel		longest;
	private UISprite	longest_new;
	private UILabel		homerun;
	private UILabel		homerun_total;
	private UILabel		perfect;
	private UILabel		great;
	private UILabel		nice;
	private UILabel		magic;
	private UILabel		magic_total;
	private UILabel		critical;
	private UILabel		critical_total;
	private UILabel		coin_homerun;
	private UILabel		coin_perfect;
	private UILabel		coin_bonus;
	/// <summary>
	/// Shown only during event time: refresh turns it on and Update turns it off when the event
	/// ends.
	/// </summary>
	private UISprite	coin_event;
	private UILabel		coin_total;
	
	private UISprite	coin_total_item;
	
	private UILabel		coin_total_item_plus;
	
	private UISprite	coin_total_buff;

	/// <summary>
	/// Hidden once the coin x2 reward is claimed, and turned back on by every refresh.
	/// </summary>
	private GameObject	button_x2;

	private EventView	event_view;
	private	CGameTopItems	use_items;

	/// <summary>
	/// Two buff slots. They start hidden and are filled through CGameManager.update_ui_buff_info
	/// only in the event branch of refresh.
	/// </summary>
	private Transform[]	buffs;
	private UISprite	levelup;

	/// <summary>
	/// One marker per finishing place, indexed by rank minus one, so rank 1 uses element 0.
	/// </summary>
	private Transform[] pvp_rank;
	private UILabel		pvp_score;
	private UILabel		pvp_win_point;
	private UILabel		pvp_trophy_point;
	private GameObject	pvp_x3;
	
	private void Awake()
	{
		// The strings name the private handler methods further down, so a renamed handler must be
		// renamed here too.
		CUIManager.add_button_event(transform.FindChild("button_home").gameObject, gameObject, "on_home");
		CUIManager.add_button_event(transform.FindChild("button_ok").gameObject, gameObject, "on_ok");
		CUIManager.add_button_event(transform.FindChild("button_x2").gameObject, gameObject, "on_x2");
		
		CUIManager.add_button_event(transform.FindChild("button_event").gameObject, gameObject, "on_event");
		
		button_x2 = transform.FindChild("button_x2").gameObject;
		
		Transform score_object	= transform.FindChild("score");
		score_title				= score_object.FindChild("title").GetComponent<UILocalize>();
		score					= score_object.FindChild("no").GetComponent<UILabel>();
		score_new				= score_object.FindChild("new").GetComponent<UISprite>();
		
		Transform distance_object	= transform.FindChild("longest");
		longest						= distance_object.FindChild("no").GetComponent<UILabel>();
		longest_new					= distance_object.FindChild("new").GetComponent<UISprite>();
		
		Transform homerun_object	= transform.FindChild("homerun");
		homerun						= homerun_object.FindChild("no").GetComponent<UILabel>();
		homerun_total				= homerun_object.FindChild("no_total").GetComponent<UILabel>();

		Transform perfect_object	= transform.FindChild("perfect");
		perfect						= perfect_object.FindChild("no").GetComponent<UILabel>();

		Transform great_object		= transform.FindChild("great");
		great						= great_object.FindChild("no").GetComponent<UILabel>();

		Transform nice_object		= transform.FindChild("nice");
		nice						= nice_object.FindChild("no").GetComponent<UILabel>();

		Transform magic_object		= transform.FindChild("magic");
		magic						= magic_object.FindChild("no").GetComponent<UILabel>();
		magic_total					= magic_object.FindChild("no_total").GetComponent<UILabel>();

		Transform critical_object	= transform.FindChild("critical");
		critical					= critical_object.FindChild("no").GetComponent<UILabel>();
		critical_total				= critical_object.FindChild("no_total").GetComponent<UILabel>();
		
		Transform coin_object			= transform.FindChild("coin");
		coin_homerun					= coin_object.FindChild("coin_homerun").transform.FindChild("no").GetComponent<UILabel>();
		coin_perfect					= coin_object.FindChild("coin_perfect").transform.FindChild("no").GetComponent<UILabel>();
		coin_bonus						= coin_object.FindChild("coin_bonus").transform.FindChild("no").GetComponent<UILabel>();
		coin_event						= coin_object.FindChild("coin_event").GetComponent<UISprite>();
		coin_total						= coin_object.FindChild("coin_total").transform.FindChild("no").GetComponent<UILabel>();

		coin_total_item 				= coin_object.FindChild("coin_total").FindChild("item").GetComponent<UISprite>();

		coin_total_item_plus 			= coin_object.FindChild("coin_total").FindChild("item").FindChild("plus").GetComponent<UILabel>();

		coin_total_buff 				= coin_object.FindChild("coin_total").FindChild("Sprite").GetComponent<UISprite>();

		event_view						= new EventView(transform.FindChild("event"));
		
		// Adds a new CGameTopItems to this panel's own items child at runtime, separate from the
		// one CGameTop creates for its bar.
		use_items = transform.FindChild("items").gameObject.AddComponent<CGameTopItems>();

		buffs 							= new Transform[2];
		buffs [0] 						= transform.FindChild("buff1");
		buffs [1] 						= transform.FindChild("buff2");

		buffs [0].gameObject.SetActive(false);
		buffs [1].gameObject.SetActive(false);
		
		levelup							= transform.FindChild("levelup").GetComponent<UISprite>();
		
		Transform pvp_object= transform.FindChild("pvp");
		pvp_rank			= new Transform[3];
		pvp_rank [0]		= pvp_object.FindChild("rank1");
		pvp_rank [1]		= pvp_object.FindChild("rank2");
		pvp_rank [2]		= pvp_object.FindChild("rank3");
		pvp_score			= pvp_object.FindChild("score").FindChild("no").GetComponent<UILabel>();
		pvp_win_point		= pvp_object.FindChild("point").FindChild("no").GetComponent<UILabel>();
		pvp_trophy_point	= pvp_object.FindChild("trophy").FindChild("point").GetComponent<UILabel>();
		pvp_x3				= pvp_object.FindChild("trophy").FindChild("x3").gameObject;
		
		// The trophy x3 button is bound here rather than with the other buttons because its object
		// is found only after the pvp child is looked up.
		CUIManager.add_button_event(pvp_x3, gameObject, "on_pvp_trophy_x3");
	}

	/// <summary>
	/// Polls the event time every frame so that event-only UI disappears as soon as the period
	/// ends. Each branch that hides something returns at once, so the later checks, including the
	/// event button at the end, wait until the next frame.
	/// </summary>
	private void Update() 
	{
		if (event_view.obj.activeSelf)
		{
			if (!CSingletonMonobehaviour<CLocalEventTimeManager>.Instance.is_event_time())
			{
				event_view.obj.SetActive(false);
				return;
			}
			
			event_view.time.text = CSingletonMonobehaviour<CLocalEventTimeManager>.Instance.get_remain_end_date_time().ToString("HH:mm:ss");
		}
		
		if (coin_event.gameObject.activeSelf)
		{
			if (!CSingletonMonobehaviour<CLocalEventTimeManager>.Instance.is_event_time())
			{
				coin_event.gameObject.SetActive(false);
				return;
			}

		}

		// Undoes the event branch of refresh: the item bar goes back to CGameTop, which is
		// refreshed, and this panel's buff slots are hidden.
		if (use_items.gameObject.activeSelf)
		{
			if (!CSingletonMonobehaviour<CLocalEventTimeManager>.Instance.is_event_time())
			{
				use_items.gameObject.SetActive(false);

				CSingletonMonobehaviour<CUIManager>.Instance.get_component<CGameTop>().use_items.gameObject.SetActive(true);
				CSingletonMonobehaviour<CUIManager>.Instance.get_component<CGameTop>().refresh();

				hide_buff_ui();
				return;
			}
		}
		
		// Reached only when no branch above returned. The event button follows the daily mission
		// clear flag every frame.
		bool complete_event = CSingletonMonobehaviour<CLocalEventDailyMissionManager>.Instance.current_mission_clear;
		transform.FindChild("button_event").gameObject.SetActive(complete_event);
	}
	
	/// <summary>
	/// Must run after a play has finished, because every value comes from CPlayManager's
	/// play_record and bonus_object_manager. Because it turns the reward buttons back on at the
	/// end, each call offers x2 and x3 again.
	/// </summary>
	public void refresh()
	{
		// Single play shows the score and longest-distance rows; any other type shows the PvP
		// block instead.
		if (CSingletonMonobehaviour<CPlayManager>.Instance.type == CPlayManager.GAME_TYPE.SINGLE_PLAY)
		{
			transform.FindChild("score").gameObject.SetActive(true);
			transform.FindChild("longest").gameObject.SetActive(true);
			transform.FindChild("pvp").gameObject.SetActive(false);

			// In classic mode the score slot shows the score. In one out and speed modes it shows
			// the homerun count. homerun_total shows the pitch limit in classic and speed and is
			// blanked in one out.
			if (CSingletonMonobehaviour<CPlayManager>.Instance.mode == CPlayManager.GAME_MODE.MODE_CLASSIC)
			{
				score_title.key = "game_result_score";
				// Setting the key alone does not redraw the label. The OnLocalize message makes
				// the UILocalize apply the text for the new key.
				score_title.SendMessage("OnLocalize");

				score.text = CSingletonMonobehaviour<CPlayManager>.Instance.play_record.score.ToString("N0");
				score_new.gameObject.SetActive(CSingletonMonobehaviour<CPlayManager>.Instance.play_record.new_score);
				
				homerun_total.text = CSingletonMonobehaviour<CPlayManager>.Instance.MaxPitchingCount.ToString();
			}
			else if (CSingletonMonobehaviour<CPlayManager>.Instance.mode == CPlayManager.GAME_MODE.MODE_ONE_OUT)
			{
				score_title.key = "game_result_homerun";
				score_title.SendMessage("OnLocalize");
				
				score.text = CSingletonMonobehaviour<CPlayManager>.Instance.play_record.homerun.ToString("N0");
				score_new.gameObject.SetActive(CSingletonMonobehaviour<CPlayManager>.Instance.play_record.new_homerun);
				
				homerun_total.text = string.Empty;
			}
			else if (CSingletonMonobehaviour<CPlayManager>.Instance.mode == CPlayManager.GAME_MODE.MODE_SPEED)
			{
				score_title.key = "game_result_homerun";
				score_title.SendMessage("OnLocalize");
				
				score.text = CSingletonMonobehaviour<CPlayManager>.Instance.play_record.homerun.ToString("N0");
				score_new.gameObject.SetActive(CSingletonMonobehaviour<CPlayManager>.Instance.play_record.new_homerun);

				homerun_total.text = CSingletonMonobehaviour<CPlayManager>.Instance.Mode_100_ball_MaxPitchingCount.ToString();
			}
			
			longest.text = CSingletonMonobehaviour<CPlayManager>.Instance.play_record.distance.ToString("N0");
			longest_new.gameObject.SetActive(CSingletonMonobehaviour<CPlayManager>.Instance.play_record.new_distance);
		}
		else
		{
			transform.FindChild("score").gameObject.SetActive(false);
			transform.FindChild("longest").gameObject.SetActive(false);
			transform.FindChild("pvp").gameObject.SetActive(true);

			// The rank is treated as 1-based: rank 2 turns on only pvp_rank[1], and a rank outside
			// 1 to 3 leaves every marker off.
			int current_rank	= CPhotonNetworkRoom.Instance.get_my_rank();
			for(int i = 0, max = pvp_rank.Length ; i < max ; ++i)
			{
				bool active	= ((i == (current_rank - 1))? true : false);
				pvp_rank[i].gameObject.SetActive(active);
			}

			pvp_score.text			= CSingletonMonobehaviour<CPlayManager>.Instance.play_record.homerun.ToString();
			pvp_win_point.text		= RefNetworkReward.get_win_point(current_rank).ToString();
			pvp_trophy_point.text	= RefNetworkReward.get_trophy_amount(current_rank).ToString();
		}
		
		homerun.text	= CSingletonMonobehaviour<CPlayManager>.Instance.play_record.homerun.ToString();

		perfect.text	= CSingletonMonobehaviour<CPlayManager>.Instance.play_record.hit_perfect_count.ToString();

		great.text		= CSingletonMonobehaviour<CPlayManager>.Instance.play_record.hit_great_count.ToString();

		nice.text		= CSingletonMonobehaviour<CPlayManager>.Instance.play_record.hit_nice_count.ToString();

		magic.text		= CSingletonMonobehaviour<CPlayManager>.Instance.play_record.hit_magic_count.ToString();
		magic_total.text		= CSingletonMonobehaviour<CPlayManager>.Instance.play_record.pitch_magic_count.ToString();

		critical.text	= CSingletonMonobehaviour<CPlayManager>.Instance.play_record.hit_critical_count.ToString();
		critical_total.text		= CSingletonMonobehaviour<CPlayManager>.Instance.play_record.pitch_critical_count.ToString();
		
		int coin_homerun_value	= 0;
		int coin_perfect_value	= 0;
		
		// Both coin lines use the reward rates of the level found from the owner's exp. For
		// example, 3 homeruns at a homerun_reward of 11 give 33 coins.
		coin_homerun_value		= CSingletonMonobehaviour<CPlayManager>.Instance.play_record.homerun *
								  RefLevel.get_level(CSingleton<CUserManager>.Instance.owner.exp).homerun_reward;
		coin_perfect_value		= CSingletonMonobehaviour<CPlayManager>.Instance.play_record.hit_perfect_count *
								  RefLevel.get_level(CSingleton<CUserManager>.Instance.owner.exp).perfect_reward;
		
		// Speed mode pays a fifth, and the int cast truncates: 33 becomes (int)6.6, which is 6.
		if (CSingletonMonobehaviour<CPlayManager>.Instance.mode == CPlayManager.GAME_MODE.MODE_SPEED)
		{
			coin_homerun_value = (int)(coin_homerun_value * 0.2f);
			coin_perfect_value = (int)(coin_perfect_value * 0.2f);
		}
		
		coin_homerun.text		= coin_homerun_value.ToString();
		coin_perfect.text		= string.Format("+{0}", coin_perfect_value.ToString());
		coin_bonus.text			= string.Format("+{0}", CSingletonMonobehaviour<CPlayManager>.Instance.bonus_object_manager.prize_coin.ToString("N0"));
		// The total is taken from calculate_gold rather than summed from the values shown above.
		coin_total.text			= CSingletonMonobehaviour<CPlayManager>.Instance.calculate_gold().ToString("N0");

		// The point item marker and its percentage appear only when the POINT consumable is in the
		// list of items to be consumed.
		bool point_item_equip	= CSingletonMonobehaviour<CPlayManager>.Instance.will_consume_item_idx.Contains((int)CONSUMABLE_TYPE.POINT);
		coin_total_item.gameObject.SetActive(point_item_equip);
		if(point_item_equip == true)
		{
			coin_total_item_plus.text	= string.Format("+{0}%", RefConsumable.get_value(CONSUMABLE_TYPE.POINT).ToString());
		}


		coin_total_buff.gameObject.SetActive(CSingletonMonobehaviour<CPlayManager>.Instance.will_consume_item_idx.Contains(800001));

		CSingletonMonobehaviour<CGameManager>.Instance.camera_animation(CCameraAnimation.CAMERA_ACTION.GAME_002);
		
		// During event time the item bar and buff slots move from CGameTop to this panel.
		// Otherwise CGameTop gets its bar back and is refreshed. Update does the same reversal if
		// the event ends while this panel is open.
		if (CSingletonMonobehaviour<CLocalEventTimeManager>.Instance.is_event_time())
		{
			event_view.obj.SetActive(true);
			coin_event.gameObject.SetActive(true);
			use_items.gameObject.SetActive(true);

			use_items.refresh();

			CSingletonMonobehaviour<CUIManager>.Instance.get_component<CGameTop>().use_items.gameObject.SetActive(false);
            CSingletonMonobehaviour<CUIManager>.Instance.get_component<CGameTop>().hide_buff_ui();

			CSingletonMonobehaviour<CGameManager>.Instance.update_ui_buff_info(buffs, true);

		}
		else
		{
			event_view.obj.SetActive(false);
			coin_event.gameObject.SetActive(false);
			use_items.gameObject.SetActive(false);

			CSingletonMonobehaviour<CUIManager>.Instance.get_component<CGameTop>().use_items.gameObject.SetActive(true);
			CSingletonMonobehaviour<CUIManager>.Instance.get_component<CGameTop>().refresh();
			
			hide_buff_ui();
		}

		// Hidden for each new result; show_level_up_of_item_mastery is the only method here that
		// turns it on.
		levelup.gameObject.SetActive(false);
		
		// Both reward buttons are turned back on because their callbacks hide them after one
		// claim.
		button_x2.SetActive(true);
		pvp_x3.SetActive(true);
	}

	/// <summary>
	/// Called by refresh and by Update whenever event time is not running.
	/// </summary>
	public void hide_buff_ui()
	{
		buffs [0].gameObject.SetActive(false);
		buffs [1].gameObject.SetActive(false);
	}

	public void show_level_up_of_item_mastery()
	{
		levelup.gameObject.SetActive(true);
	}
	
	//-------------------------------------------------- callback
	public static void show()
	{
		// Hides the in-game UI and the three result popups, shows the game top and this panel, and
		// only then fills the panel. The ad banner goes up last; on_home (single play) and on_ok
		// hide it again.
		CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.GAME);
		
		CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.POPUP_RESULT_ONE);
		CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.POPUP_RESULT_TWO);
		CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.POPUP_RESULT_THREE);
		
		CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.GAME_TOP);
		CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.GAME_RESULT);
		
		CSingletonMonobehaviour<CUIManager>.Instance.get_component<CGameResult>().refresh();
		
        CSingletonMonobehaviour<CAdMobManager>.Instance.ShowBanner();
	}
	
	/// <summary>
	/// Single play returns to the main screen, restores the hitter size for the mounted character
	/// and moves the camera to the main view. Multiplayer only disconnects from Photon here.
	/// </summary>
	private void on_home() 
	{
		if (CSingletonMonobehaviour<CPlayManager>.Instance.type == CPlayManager.GAME_TYPE.SINGLE_PLAY)
		{
			CMain.show();
			
			int		item_id		= CSingleton<CUserManager>.Instance.owner.item_manager.mount_items[ITEM_TYPE.CHARACTER];
			CSingletonMonobehaviour<CPlayManager>.Instance.update_hitter_size(item_id);
			CSingletonMonobehaviour<CGameManager>.Instance.camera_animation(CCameraAnimation.CAMERA_ACTION.MAIN_VIEW);
			
			CSingletonMonobehaviour<CAdMobManager>.Instance.HideBanner();
		}
		else
		{
			PhotonNetwork.Disconnect();
		}
	}

	/// <summary>
	/// Single play starts a new round from the start screen; multiplayer shows loading and leaves
	/// the room. The banner is hidden in both cases.
	/// </summary>
	private void on_ok()
	{
		if (CSingletonMonobehaviour<CPlayManager>.Instance.type == CPlayManager.GAME_TYPE.SINGLE_PLAY)
		{
			CMainStart.show();
			CSingletonMonobehaviour<CGameManager>.Instance.camera_animation(CCameraAnimation.CAMERA_ACTION.HOMERUN_001);
		}
		else
		{
			CLoading.show();
			PhotonNetwork.LeaveRoom();
		}

        CSingletonMonobehaviour<CAdMobManager>.Instance.HideBanner();
	}
	
    /// <summary>
    /// The reward callback goes into a static field before the video starts. The trophy button
    /// writes its own callback into the same field, and whichever was set last runs. Without a
    /// ready ad the sorry popup appears and nothing is granted.
    /// </summary>
    private void on_x2()
    {
        if (CSingletonMonobehaviour<CVideoAdManager>.Instance.is_ready() == true)
        {
            CVideoAdManager.OnRewardedVideoFinished = on_coin_x2_callback;
            CSingletonMonobehaviour<CVideoAdManager>.Instance.show_video_ad();
        }
        else
        {
            CPopupSorry.show();
        }
    }
	
	private void on_coin_x2_callback()
	{
		// Ignores a late callback if the panel was closed while the video played.
		if (gameObject.activeSelf == false) return;
		
		// Hiding the button limits the claim to once per refresh.
		button_x2.SetActive(false);

		// One more calculate_gold amount goes to update_gold, and the user data is saved at once
		// so the bonus is written to the save file.
		CSingleton<CUserManager>.Instance.owner.update_gold(CSingletonMonobehaviour<CPlayManager>.Instance.calculate_gold());

		string user_data = CSingleton<CUserManager>.Instance.owner.ToString();
		CSingleton<CSaveFileManager>.Instance.save(user_data);

		// The label counts from the single amount to double, for example from 250 to 500 over one
		// second.
		int gold_1 		 = CSingletonMonobehaviour<CPlayManager>.Instance.calculate_gold();
		int gold_2 		 = CSingletonMonobehaviour<CPlayManager>.Instance.calculate_gold() * 2;

		// Stops every coroutine on this component, including a running trophy count, so an older
		// count cannot keep writing its label.
		StopAllCoroutines();
		StartCoroutine(routine_label_count(coin_total, gold_1, gold_2, 1.0f));
		
		CSingletonMonobehaviour<CUnityServiceManager>.Instance.analytics.send_event("video_ads",
			new System.Collections.Generic.Dictionary<string, object>()
			{
				{
					"type",
					"coin x2"
				}
			});

	}

	/// <summary>
	/// Animates an integer label over duration seconds. Each frame passes the elapsed fraction,
	/// which stays below 1 inside the loop, to EasingUtil.linear with the two end values. The
	/// assignment after the loop makes the label end exactly on to_value. If duration is zero or
	/// less, the loop is skipped and to_value is shown at once.
	/// </summary>
	private IEnumerator routine_label_count(UILabel target, int from_value, int to_value, float duration)
	{
		float		begin	= Time.time;

		while(Time.time - begin < duration)
		{
			int		value	= (int)EasingUtil.linear(from_value, to_value, (Time.time - begin) / duration);
			target.text	= value.ToString("N0");

			yield return null;
		}

		target.text	= to_value.ToString("N0");

	}

	private void on_event()
	{
		CPopupDaily.show();
	}
	
	/// <summary>
	/// Same flow as on_x2, but it installs the PvP trophy callback.
	/// </summary>
	private void on_pvp_trophy_x3()
	{
		if (CSingletonMonobehaviour<CVideoAdManager>.Instance.is_ready() == true)
		{
			CVideoAdManager.OnRewardedVideoFinished = on_pvp_trophy_x3_callback;
			CSingletonMonobehaviour<CVideoAdManager>.Instance.show_video_ad();
		}
		else
		{
			CPopupSorry.show();
		}

	}
	
	private void on_pvp_trophy_x3_callback()
	{
		if (gameObject.activeSelf == false) return;
		
		// Hiding the button limits the trophy bonus to one claim per refresh.
		pvp_x3.SetActive(false);
		
		int rank				= CPhotonNetworkRoom.Instance.get_my_rank();

		// Twice the rank's trophy amount goes to both the current and the total trophy counts
		// before saving. The label counts from the base amount to three times it, so with a base
		// of 10 it runs from 10 to 30, which is the base plus the bonus of 20.
		int		trophy_2 		= RefNetworkReward.get_trophy_amount(rank) * 2;
		CSingleton<CUserManager>.Instance.owner.update_trophy(trophy_2);
		CSingleton<CUserManager>.Instance.owner.update_trophy_total(trophy_2);
		
		string user_data 		= CSingleton<CUserManager>.Instance.owner.ToString();
		CSingleton<CSaveFileManager>.Instance.save(user_data);
		
		int trophy_1 			= RefNetworkReward.get_trophy_amount(rank);
		int trophy_3 			= RefNetworkReward.get_trophy_amount(rank) * 3;

		StopAllCoroutines();
        StartCoroutine(routine_label_count(pvp_trophy_point, trophy_1, trophy_3, 1.0f));
		
		CSingletonMonobehaviour<CUnityServiceManager>.Instance.analytics.send_event("video_ads",
			new System.Collections.Generic.Dictionary<string, object>()
			{
				{
					"type",
					"trophy x3"
				}
			});

        // Only multiplayer submits the new trophy total to the PvP trophy leaderboard.
        if (CSingletonMonobehaviour<CPlayManager>.Instance.type == CPlayManager.GAME_TYPE.MULTI_PLAYER)
        {
            CLeaderboardManager.sumbit_score(LEADERBOARD_TYPE.LEADERBOARD_TYPE_PVP_TROPHY, CSingleton<CUserManager>.Instance.owner.trophy_total);
        }
	}
	
	/// <summary>
	/// The back button behaves exactly like the home button.
	/// </summary>
	private void on_backbutton()
	{
		on_home();
	}
}
