/*
 * Fills the main screen's top bar: level, experience bar, coins, combined power, critical ratio
 * and a timed event countdown. refresh reads the owner's level and exp, handles a pending level-up
 * first, then derives the shown level from exp through RefLevel. count_coin animates the coin
 * label with a coroutine. Update hides the event panel once event time ends and otherwise rewrites
 * its remaining time every frame.
 */
using UnityEngine;
using System.Collections;

public class CMainTop : MonoBehaviour
{
	// member
	private UISlider	level;	
	private UILabel		num_lv;		
	private UILabel		num_exp;		
	private UILabel		num_coin;
	private UILabel		no_power;
	private UILabel		no_critical;
	private EventView	event_view;

	// Use this for initialization
	void Awake()
	{
		this.level			= this.transform.FindChild( "level" ).GetComponent<UISlider>();
		this.num_lv			= this.transform.FindChild( "num_lv" ).GetComponent<UILabel>();
		this.num_exp		= this.transform.FindChild( "num_exp" ).GetComponent<UILabel>();
		this.num_coin		= this.transform.FindChild( "num_coin" ).GetComponent<UILabel>();
		this.no_power		= this.transform.FindChild( "power" ).FindChild( "no" ).GetComponent<UILabel>();
		this.no_critical	= this.transform.FindChild( "critical" ).FindChild( "no" ).GetComponent<UILabel>();

		this.event_view		= new EventView( this.transform.FindChild( "event" ) );
	}

	void Update()
	{
		if( true == this.event_view.obj.activeSelf )
		{
			if( false == CSingletonMonobehaviour<CLocalEventTimeManager>.Instance.is_event_time() )
			{
				this.event_view.obj.SetActive( false );
				return;
			}
			this.event_view.time.text = CSingletonMonobehaviour<CLocalEventTimeManager>.Instance.get_remain_end_date_time().ToString("HH:mm:ss");
		}
	}

	// Method
	public void refresh()
	{
		int	input_level		= CSingleton<CUserManager>.Instance.owner.level;
		long input_exp		= CSingleton<CUserManager>.Instance.owner.exp;

		// After rewards are granted, refresh calls itself and re-reads the owner's values, so the
		// nesting only ends once is_level_up is false for them. The outer call then shows the
		// popup and repaints once more.
		if( true == RefLevel.is_level_up( input_level, input_exp ) )
		{
			CSingletonMonobehaviour<CGameManager>.Instance.rewards_of_level_up();

			// 레벨업팝업띄우기.
			this.refresh();
			CPopupLevel.show();
		}

		RefLevel ref_cur_level	= RefLevel.get_level( input_exp );

		// Progress is measured within the current level. With exp 1500, exp_min 1000 and exp_max
		// 2000 the label reads "500/1,000" and the slider 0.5; the float cast avoids integer
		// division.
		var cur_exp				= input_exp - ref_cur_level.exp_min;
		var max_exp				= ref_cur_level.exp_max - ref_cur_level.exp_min;

		this.num_lv.text		= ref_cur_level.level.ToString();
		this.num_exp.text		= string.Format( "{0}/{1}", cur_exp.ToString("N0"), max_exp.ToString("N0") );
		this.level.value		= (float)cur_exp / max_exp;
		this.num_coin.text		= CSingleton<CUserManager>.Instance.owner.gold.ToString( "N0" );

		int bat_idx		= CSingleton<CUserManager>.Instance.owner.item_manager.mount_items[ ITEM_TYPE.BAT ];
		int char_idx	= CSingleton<CUserManager>.Instance.owner.item_manager.mount_items[ ITEM_TYPE.CHARACTER ];

		int bat_power		= RefItem.get_power( bat_idx );						// 파워
		int char_power		= RefItem.get_power( char_idx );					// 파워
		// Shown power is the level's base power plus the mounted bat's and character's power.
		this.no_power.text		= ( ref_cur_level.power + bat_power + char_power ).ToString("N0");

		// One decimal plus a percent sign, so a ratio of 12.5 shows as "12.5%".
		this.no_critical.text	= string.Format("{0}%",  ref_cur_level.critical_ratio.ToString("F1") );

		if( true == CSingletonMonobehaviour<CLocalEventTimeManager>.Instance.is_event_time() )
		{
			this.event_view.obj.SetActive( true );
			
		}
		else
		{
			this.event_view.obj.SetActive( false );
		}

		// Levels 100 and above are drawn in red.
		if( 100 > CSingleton<CUserManager>.Instance.owner.level )
		{
			this.num_lv.color		= Color.white;
		}
		else
		{
			this.num_lv.color		= Color.red;
		}
	}
	
	public void count_coin( int from_value, int to_value, float duation )
	{
		// Stopping first keeps two counts from writing the label at once. This also stops any
		// other coroutine running on this component.
		base.StopAllCoroutines();

		base.StartCoroutine( routine_label_count( from_value, to_value, duation ) );
	}
	
	private IEnumerator routine_label_count( int from_value, int to_value, float duration )
	{
		float begin		= Time.time;
 		while( Time.time - begin < duration )
		{
 			// Linear interpolation at elapsed/duration; counting 1000 to 1500 over 1 second shows
 			// 1200 after 0.4 seconds.
 			int value			= (int)EasingUtil.linear( from_value, to_value, ( Time.time - begin ) / duration );
			this.num_coin.text	= value.ToString("N0");
			yield return null;
		}
		// The loop exits before the fraction reaches 1, so the exact target is written at the end;
		// a zero duration writes it at once.
		this.num_coin.text	= to_value.ToString("N0");
	}
}
