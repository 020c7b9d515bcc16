/*
 * Runs the in-game top bar: score, best score, per-mode pitch counters, consumable items, buff
 * slots and the player's Facebook picture. Awake caches the labels and attaches the counter and
 * item components to child objects at runtime. refresh resets them for the current mode, and the
 * update methods pass later play events to the matching counter. CGameResult hides, shows and
 * refreshes this bar's items and buffs while an event is running.
 */
using UnityEngine;

public class CGameTop : MonoBehaviour 
{
	// count
	private UILocalize					title_bestscore;
	private UILocalize					title_score;
	private UILabel						num_bestscore;
	private UILabel						num_score;
    private CGameTopCountHomerun		homerun_count;
    private CGameTopCountHomerun		bonus_count;
	private CGameTopCountBall			ball_count;
	private CGameTopCountStrike			strike_count;
	/// <summary>
	/// CGameResult turns this bar's object off during event time and back on afterwards.
	/// </summary>
	public	CGameTopItems				use_items {get; private set;}
	private UITexture 					picture;

	private Transform[]	buffs;

	private void Awake() 
	{
		title_bestscore	= transform.FindChild("title_bestscore").GetComponent<UILocalize>();
		title_score		= transform.FindChild("title_score").GetComponent<UILocalize>();
		num_bestscore	= transform.FindChild("num_bestscore").GetComponent<UILabel>();
		num_score		= transform.FindChild("num_score").GetComponent<UILabel>();
		
		GameObject obj;
        
        obj             = transform.FindChild("homerun").gameObject;
        homerun_count   = obj.AddComponent<CGameTopCountHomerun>();

        obj             = transform.FindChild("bonus").gameObject;
        bonus_count     = obj.AddComponent<CGameTopCountHomerun>();

		obj             = transform.FindChild("ball").gameObject;
		ball_count		= obj.AddComponent<CGameTopCountBall>();
		
		obj				= transform.FindChild("strike").gameObject;
		strike_count	= obj.AddComponent<CGameTopCountStrike>();
		
		obj				= transform.FindChild("items").gameObject;
		use_items		= obj.AddComponent<CGameTopItems>();
		
		picture			= transform.FindChild("picture").GetComponent<UITexture>();

		buffs = new Transform[2];
		buffs [0] = transform.FindChild("buff1");
		buffs [1] = transform.FindChild("buff2");
	}
	
	public void refresh()
	{
		// All counters are hidden first, and only the current mode's counters are turned back on.
		// They are activated before reset because the homerun counter drops refresh calls while it
		// is inactive.
		homerun_count.gameObject.SetActive(false);
        bonus_count.gameObject.SetActive(false);
		ball_count.gameObject.SetActive(false);
		strike_count.gameObject.SetActive(false);
		
		switch(CSingletonMonobehaviour<CPlayManager>.Instance.mode)
		{
		case CPlayManager.GAME_MODE.MODE_CLASSIC:
			{
				title_bestscore.key = "game_top_bestscore";
				title_bestscore.SendMessage("OnLocalize");
				
				title_score.key = "game_top_score";
				title_score.SendMessage("OnLocalize");
				
                homerun_count.gameObject.SetActive(true);
                homerun_count.reset();
                bonus_count.gameObject.SetActive(true);
                bonus_count.reset();

				num_bestscore.text = CSingleton<CUserManager>.Instance.owner.best_score.ToString("N0");
			}
			break;
		case CPlayManager.GAME_MODE.MODE_ONE_OUT:
			{
				title_bestscore.key = "game_top_bestscore";
				title_bestscore.SendMessage("OnLocalize");
				
				title_score.key = "game_score_homerun";
				title_score.SendMessage("OnLocalize");
				
				strike_count.gameObject.SetActive(true);
				strike_count.reset();
				
				num_bestscore.text = CSingleton<CUserManager>.Instance.owner.mode_one_out_high_score.ToString("N0");
			}
			break;
		case CPlayManager.GAME_MODE.MODE_SPEED:
			{
				title_bestscore.key = "game_top_bestscore";
				title_bestscore.SendMessage("OnLocalize");
				
				title_score.key = "game_score_homerun";
				title_score.SendMessage("OnLocalize");
				
				ball_count.gameObject.SetActive(true);
				ball_count.reset();
				
				num_bestscore.text = CSingleton<CUserManager>.Instance.owner.mode_100_ball_high_score.ToString("N0");
			}
			break;
		}
		
		num_score.text = CMirotraUtility.ZERO;
		
		use_items.refresh();
		use_items.gameObject.SetActive(true);
		
		transform.FindChild("title_newrecord_total").gameObject.SetActive(false);
		
		// The handler is attached before the load starts and detaches itself once the image
		// arrives.
		if (CSingletonMonobehaviour<CFacebookManager>.Instance.is_logged_in() && CSingletonMonobehaviour<CFacebookManager>.Instance.get_user_info() != null)
		{
			CSingletonMonobehaviour<CFacebookManager>.Instance.get_user_info().OnProfileImageLoaded += OnProfileImageLoadedComplete;
			CSingletonMonobehaviour<CFacebookManager>.Instance.get_user_info().LoadProfileImage(FB_ProfileImageSize.square);
		}

		CSingletonMonobehaviour<CGameManager>.Instance.update_ui_buff_info(buffs, true);
	}

	public void hide_buff_ui()
	{
		buffs [0].gameObject.SetActive(false);
		buffs [1].gameObject.SetActive(false);
	}
	
	public void update_best_score(int score)
	{
		num_bestscore.text = score.ToString("N0");
	}
	
	/// <summary>
	/// Stops any pending delayed update first, so a newer score replaces an older one still
	/// waiting. For example, update_score(5, 1.0f) followed by update_score(6) leaves the label
	/// showing 6.
	/// </summary>
	public void update_score(int score, float delay = 0.0f)
	{
		StopAllCoroutines();
		StartCoroutine(routine_update_score(score, delay));
	}
	
	private System.Collections.IEnumerator routine_update_score(int score, float delay)
	{
		yield return new WaitForSeconds(delay);
		num_score.text = score.ToString("N0");

		// Turning the label off and on again makes it run its OnDisable and OnEnable handlers
		// after the new text is set.
		num_score.gameObject.SetActive(false);
		num_score.gameObject.SetActive(true);
	}
	
    public void update_homerun_count(int index, CGameTopCountHomerun.MARK_TYPE type)
	{
        homerun_count.refresh(index, type);
	}
	
    public void update_bonus_count(int index, CGameTopCountHomerun.MARK_TYPE type)
	{
        bonus_count.refresh(index, type);
	}

	public void update_mode_one_out_count(int index, CGameTopCountStrike.MARK_TYPE type)
	{
		strike_count.refresh(index, type);
	}
	
	public void update_mode_100_ball_count()
	{
		ball_count.refresh();
	}

	private void OnProfileImageLoadedComplete(FB_UserInfo user)
	{           
		picture.mainTexture = user.GetProfileImage(FB_ProfileImageSize.square);            
		CSingletonMonobehaviour<CFacebookManager>.Instance.get_user_info().OnProfileImageLoaded -= OnProfileImageLoadedComplete;
	}
}
