/*
 * Drives the main screen's side buttons: a free gift button with a cooldown clock, a bonus button
 * that plays a rewarded video ad, and a rate-us button. Awake caches the child widgets and wires
 * clicks to on_gift, on_bonus and on_rateus. refresh shows or hides each button from the gift
 * manager, the video ad manager and the owner's like flag. Update keeps the gift label counting
 * down and swaps it for ready text. A finished video grants 500 gold, saves, and opens the free
 * gift screen with the coin count animating.
 */
using UnityEngine;

public class CMainSide : MonoBehaviour
{
	/// <summary>
	/// Chooses which buttons refresh updates; ALL updates all three.
	/// </summary>
	public enum TYPE : byte
	{
		ALL		= 0,
		BONUS	= 1,
		GIFT	= 2,
		RATE_US	= 3,
	}

	private GameObject	gift;
	private UISprite	gift_clock;
	private UILabel		gift_txt;
	private GameObject	bonus;
	private GameObject	rateus;

	void Awake()
	{
		this.gift		= this.transform.FindChild("gift").gameObject;
		this.gift_clock	= this.gift.transform.FindChild("clock").GetComponent<UISprite>();
		this.gift_txt	= this.gift.transform.FindChild("txt").GetComponent<UILabel>();
		this.bonus		= this.transform.FindChild("bonus").gameObject;
		this.rateus		= this.transform.FindChild("rateus").gameObject;

		// Handlers are passed as method-name strings, so the private methods below must keep these
		// exact names.
		CUIManager.add_button_event( this.gift, this.gameObject, "on_gift" );
		CUIManager.add_button_event( this.bonus, this.gameObject, "on_bonus" );
		CUIManager.add_button_event( this.rateus, this.gameObject, "on_rateus" );
	}

	void Update()
	{
		// The countdown runs only while the gift label is active.
		if( true == this.gift_txt.gameObject.activeSelf )
		{
			if( true == CSingletonMonobehaviour<CFreeGiftManager>.Instance.is_ready() )
			{
				// The gift has just become ready while the clock is still shown, so idle position
				// tweens are restarted. If a tween is found still playing, the method returns
				// before the clock is hidden, and the switch to ready text waits for a later
				// frame.
				if( true == this.gift_clock.gameObject.activeSelf ) 
				{
					TweenPosition[] list = this.gift.GetComponentsInChildren<TweenPosition>();
					foreach( TweenPosition v in list )
					{
						if( true == v.isActiveAndEnabled )
						{
							return;
						}
						else 
						{
							v.ResetToBeginning();
							v.Play( true );
						}
					}
				}
				this.gift_clock.gameObject.SetActive( false );
				this.gift_txt.text = Localization.Get( "main_side_gift_txt" );
			}
			else
			{
				// The remaining cooldown is formatted as HH:mm:ss, for example "01:05:30".
				this.gift_txt.text = CSingletonMonobehaviour<CFreeGiftManager>.Instance.get_remain_cooldown_time( ).ToString("HH:mm:ss");
			}
		}
	}

	public void refresh()
	{
		this.refresh( TYPE.ALL );
	}

	public void refresh( TYPE type )
	{
		if( TYPE.ALL == type || TYPE.BONUS == type )
		{
			// Tweens restart every time, whether the button ends up shown or hidden.
			this.tween_reset_and_play( this.bonus );
			if( true == CSingletonMonobehaviour<CVideoAdManager>.Instance.is_ready() )
			{
				this.bonus.gameObject.SetActive( true );
			}
			else
			{
				this.bonus.gameObject.SetActive( false );
			}
		}
		if( TYPE.ALL == type || TYPE.GIFT == type )
		{
			this.tween_reset_and_play( this.gift );
			if(true == CSingletonMonobehaviour<CFreeGiftManager>.Instance.is_ready())
			{
				this.gift_clock.gameObject.SetActive(false);
			}
			else
			{
				this.gift_clock.gameObject.SetActive(true);
			}
		}
		if( TYPE.ALL == type || TYPE.RATE_US == type )
		{
			// The flag is set and saved by on_rateus, so once the player has tapped rate-us the
			// button stays hidden.
			if( true == CSingleton<CUserManager>.Instance.owner.game_like )
			{
				this.rateus.gameObject.SetActive( false );
			}
			else
			{
				this.rateus.gameObject.SetActive( true );
			}
		}
	}

	private void on_gift()
	{
		if( true == CSingletonMonobehaviour<CFreeGiftManager>.Instance.is_ready() )
		{
			// When the gift is not ready, a tap only replays the button's position tweens, unless
			// one is already running.
			CSingletonMonobehaviour<CFreeGiftManager>.Instance.get_coin();
		}
		else
		{
			TweenPosition[] list = this.gift.GetComponentsInChildren<TweenPosition>();
			foreach( TweenPosition v in list )
			{
				if( true == v.isActiveAndEnabled )
				{
					return;
				}
				else 
				{
					v.ResetToBeginning();
					v.Play( true );
				}
			}
		}
	}

	private void on_bonus()
	{
		// The callback goes into a static field before the ad is shown, replacing whatever
		// callback was there.
		CVideoAdManager.OnRewardedVideoFinished = on_bonus_callback;
		CSingletonMonobehaviour<CVideoAdManager>.Instance.show_video_ad();
	}

	private void on_bonus_callback()
	{
		int coin = 500;

		// Gold is read before the update so count_coin can animate from the old total to the new
		// one over 1 second.
		int accumulate_coin = CSingleton<CUserManager>.Instance.owner.gold;
		CSingleton<CUserManager>.Instance.owner.update_gold( coin );
		string save_data = CSingleton<CUserManager>.Instance.owner.ToString();
		CSingleton<CSaveFileManager>.Instance.save( save_data );

		CSingletonMonobehaviour<CUIManager>.Instance.show( UI_STATE.MAIN_FREEGIFT );
		CSingletonMonobehaviour<CUIManager>.Instance.get_component<CMainTop>().count_coin( accumulate_coin, CSingleton<CUserManager>.Instance.owner.gold, 1.0f );
		CSingletonMonobehaviour<CUIManager>.Instance.get_component<CMainSide>().refresh( TYPE.BONUS );
		CSingletonMonobehaviour<CUIManager>.Instance.get_component<CMainFreeGift>().refresh();
		CSingletonMonobehaviour<CUIManager>.Instance.get_component<CMainFreeGift>().set_coin( coin );

		CCameraRoot_UI_3D.Instance.set_view( CCameraRoot_UI_3D.CameraView.FREE_GIFT );
		CCameraRoot_UI_3D.trans.gameObject.SetActive( true );					
		CCameraRoot_UI_BACK.trans.gameObject.SetActive( true );
		CSingletonMonobehaviour<CSoundManager>.Instance.play("FX_UI_SHOP_GET_COIN");

		// refresh(TYPE.BONUS) above set visibility from ad readiness; the button is then forced
		// off after the reward.
		this.bonus.gameObject.SetActive( false );

		var properties		= new System.Collections.Generic.Dictionary<string, object>(){ { "type",	"bonus" } };
		CSingletonMonobehaviour<CUnityServiceManager>.Instance.analytics.send_event( "video_ads", properties );
	}

	private void on_rateus()
	{	
		// Only the Google and One Store billing types open a store page. Any other type opens
		// nothing but still marks the game as liked.
		if( CSOGameSettings.INAPP_BILLING_TYPE.GOOGLE_STORE == CSingletonMonobehaviour<CGameManager>.Instance.cso_game_settings.inapp_billing_type )
		{
			Application.OpenURL( "https://play.google.com/store/apps/details?id=YOUR_APP_ID" );
		}
		else if( CSOGameSettings.INAPP_BILLING_TYPE.ONE_STORE == CSingletonMonobehaviour<CGameManager>.Instance.cso_game_settings.inapp_billing_type )
		{
			Application.OpenURL( "onestore://common/product/YOUR_ONESTORE_PRODUCT_ID?view_type=1" );
		}
		
		// The flag is saved at once so the hidden button stays hidden on the next refresh.
		CSingleton<CUserManager>.Instance.owner.game_like = true;
		string save_data = CSingleton<CUserManager>.Instance.owner.ToString();
		CSingleton<CSaveFileManager>.Instance.save( save_data );
		this.rateus.gameObject.SetActive(false);
	}

	private void tween_reset( GameObject button )
	{
		TweenPosition[] list = button.GetComponentsInChildren<TweenPosition>();
		foreach( TweenPosition v in list )
		{
			v.ResetToBeginning();
		}
	}

	/// <summary>
	/// Restarts every TweenPosition under the button from its beginning and plays it forward.
	/// </summary>
	private void tween_reset_and_play( GameObject button )
	{
		TweenPosition[] list = button.GetComponentsInChildren<TweenPosition>();
		foreach( TweenPosition v in list )
		{
			v.ResetToBeginning();
			v.Play( true );
		}
	}
}
