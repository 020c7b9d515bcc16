/*
 * Runs the pre-game start screen. Four ConsumeItemSlot wrappers let the player toggle consumables
 * into CPlayManager.will_consume_item_idx, the shared selection every slot reads to decide its
 * highlight. show hides all UI, shows this screen, has refresh clear the selection and redraw the
 * slots and buffs, then calls on_start. A countdown coroutine then spawns the pitcher or pitching
 * machine and the bonus objects, switches to the game UI, consumes the chosen items and starts
 * play.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Wraps one consumable card: the item index fixed at construction plus its cached widgets. It
/// keeps no selection of its own and reads it from CPlayManager.
/// </summary>
public class ConsumeItemSlot
{
	public UIPlayTween	tween;
	public UIButton		button;
	public UISprite		img;
	public UILabel		txt_no;
	public UILabel		txt_title;
	public UILabel		number;

	private int			idx;

	/// <summary>
	/// The target needs a UIPlayTween and a "button_item" child holding img, txt_no, txt_title and
	/// number.
	/// </summary>
	public ConsumeItemSlot( int ref_idx, Transform target )
	{
		this.idx		= ref_idx;
		this.tween		= target.GetComponent<UIPlayTween>();
		this.button		= target.FindChild( "button_item" ).GetComponent<UIButton>();
		this.img		= this.button.transform.FindChild( "img" ).GetComponent<UISprite>();
		this.txt_no		= this.button.transform.FindChild( "txt_no" ).GetComponent<UILabel>();
		this.txt_title	= this.button.transform.FindChild( "txt_title" ).GetComponent<UILabel>();
		this.number		= this.button.transform.FindChild( "number" ).GetComponent<UILabel>();
	}

	// Use this for initialization
	void Awake()
	{
		this.idx = 0;
	}

	public void refresh()
	{
		// Index 0 stands for no item, so refresh leaves the card untouched.
		if( 0 == this.idx )
		{
			return;
		}

		if( this.is_have() )
		{
			// An owned card is yellow when selected and plain when not, and each refresh of an
			// owned card plays the on or off sound; unowned cards use "back_card_t".
			this.button.normalSprite	= ( true == this.will_use() ) ? "back_card_y" : "back_card";
			string	sound_name			= ( true == this.will_use() ) ? "FX_SELECT_ITEM_ON" : "FX_SELECT_ITEM_OFF";
			CSingletonMonobehaviour<CSoundManager>.Instance.play( sound_name );
		}
		else
		{
			this.button.normalSprite	= "back_card_t";
		}

		this.img.gameObject.SetActive( this.is_have() );
		this.txt_no.gameObject.SetActive( this.is_have() );
		this.txt_title.gameObject.SetActive( this.is_have() );
		this.number.gameObject.SetActive( this.is_have() );

		// A consumable value of 10 shows as "+10%"; the count comes from the owner's inventory for
		// this index.
		this.txt_no.text	= ( true == this.is_have() ) ? string.Format( "+{0}%", RefConsumable.get_value( this.idx ).ToString() ) : "0";
		this.number.text	= ( true == this.is_have() ) ? CSingleton<CUserManager>.Instance.owner.item_manager.inventory.items[ this.idx ].ToString() : "0";
	}

	public void on_select()
	{
		if( false == this.is_have() )
		{
			return;
		}

		// Toggles selection: a selected card is removed and its tween played back, otherwise it is
		// added and played forward. Unowned cards never get added.
		if( true == this.will_use() )
		{
			CSingletonMonobehaviour<CPlayManager>.Instance.will_consume_item_idx.Remove( this.idx );	
			this.tween.Play( false );
		}
		else
		{
			CSingletonMonobehaviour<CPlayManager>.Instance.will_consume_item_idx.Add( this.idx );
			this.tween.Play( true );
		}
	}

	public void on_consume()
	{
		// Only selected cards are decremented, and the save follows each one.
		if( false == this.will_use() ) return;

		CSingleton<CUserManager>.Instance.owner.item_manager.decrease_item( this.idx );
		var save_data = CSingleton<CUserManager>.Instance.owner.ToString();
		CSingleton<CSaveFileManager>.Instance.save( save_data );
	}

	private bool is_have()
	{
		return CSingleton<CUserManager>.Instance.owner.item_manager.inventory.have( this.idx );
	}

	public bool will_use()
	{
		return ( true == CSingletonMonobehaviour<CPlayManager>.Instance.will_consume_item_idx.Contains( this.idx ) ) ? true : false;
	}
}


public class CMainStart : MonoBehaviour
{
	/// <summary>
	/// Each slot is bound to one CONSUMABLE_TYPE whose value serves as its item index.
	/// </summary>
	private	ConsumeItemSlot		button_slot01;
	private	ConsumeItemSlot		button_slot02;
	private	ConsumeItemSlot		button_slot03;
	private	ConsumeItemSlot		button_slot04;

	private UILabel				title_count;
	private	UILabel				title_count_outline;
	/// <summary>
	/// Two buff markers, passed to update_ui_buff_info on every refresh.
	/// </summary>
	private Transform[]			buffs;

	// Use this for initialization
	void Awake()
	{
		this.button_slot01			= new ConsumeItemSlot( (int)CONSUMABLE_TYPE.POWER, this.transform.FindChild( "button_slot01" ) );
		this.button_slot02			= new ConsumeItemSlot( (int)CONSUMABLE_TYPE.CRITICAL_POWER, this.transform.FindChild( "button_slot02" ) );
		this.button_slot03			= new ConsumeItemSlot( (int)CONSUMABLE_TYPE.ANGER_POWER, this.transform.FindChild( "button_slot03" ) );
		this.button_slot04			= new ConsumeItemSlot( (int)CONSUMABLE_TYPE.POINT, this.transform.FindChild( "button_slot04" ) );


		this.buffs					= new Transform[ 2 ];
		this.buffs[ 0 ]				= this.transform.FindChild( "buff1" );
		this.buffs[ 1 ]				= this.transform.FindChild( "buff2" );

		CUIManager.add_button_event( this.button_slot01.button.gameObject, this.gameObject, "on_button_slot01" );
		CUIManager.add_button_event( this.button_slot02.button.gameObject, this.gameObject, "on_button_slot02" );
		CUIManager.add_button_event( this.button_slot03.button.gameObject, this.gameObject, "on_button_slot03" );
		CUIManager.add_button_event( this.button_slot04.button.gameObject, this.gameObject, "on_button_slot04" );
		CUIManager.add_button_event( this.transform.FindChild( "button_allcard" ).gameObject, this.gameObject, "on_allcard" );
		CUIManager.add_button_event( this.transform.FindChild( "button_exit" ).gameObject, this.gameObject, "on_exit" );

		this.title_count			= this.transform.FindChild( "txt_count" ).GetComponent<UILabel>();	
		this.title_count_outline	= this.transform.FindChild( "txt_count_outline" ).GetComponent<UILabel>();	
	}

	public void refresh()
	{

		// 선택초기화.
		CSingletonMonobehaviour<CPlayManager>.Instance.will_consume_item_idx.Clear();

		// Refreshing after the clear draws every card as unselected, and the tweens play back to
		// return the cards to rest.
		this.button_slot01.refresh();
		this.button_slot02.refresh();
		this.button_slot03.refresh();
		this.button_slot04.refresh();

		this.button_slot01.tween.Play( false );
		this.button_slot02.tween.Play( false );
		this.button_slot03.tween.Play( false );
		this.button_slot04.tween.Play( false );
		
		// A buff is chosen first so the following call can show it.
		CSingletonMonobehaviour<CGameManager>.Instance.select_buff_item( );
		CSingletonMonobehaviour<CGameManager>.Instance.update_ui_buff_info( this.buffs , false );

		if( CPlayManager.GAME_TYPE.SINGLE_PLAY == CSingletonMonobehaviour<CPlayManager>.Instance.type )
		{
			// Exit is offered only in single play, matching the check in on_exit.
			this.transform.FindChild( "button_exit" ).gameObject.SetActive(true);
		}
		else
		{
			this.transform.FindChild( "button_exit" ).gameObject.SetActive(false);
		}
	}


	public static void show( )
	{
		CSingletonMonobehaviour<CUIManager>.Instance.hide_all();
		// on_start follows refresh immediately, so cards can only be toggled while the countdown
		// runs.
		CSingletonMonobehaviour<CUIManager>.Instance.show( UI_STATE.MAIN_START );
		CSingletonMonobehaviour<CUIManager>.Instance.get_component<CMainStart>().refresh();
		CSingletonMonobehaviour<CUIManager>.Instance.get_component<CMainStart>().on_start( );
	}

	private void on_button_slot01()
	{
		this.button_slot01.on_select();
		this.button_slot01.refresh();
	}

	private void on_button_slot02()
	{
		this.button_slot02.on_select();
		this.button_slot02.refresh();
	}

	private void on_button_slot03()
	{
		this.button_slot03.on_select();
		this.button_slot03.refresh();
	}

	private void on_button_slot04()
	{
		this.button_slot04.on_select();
		this.button_slot04.refresh();
	}

	private void on_allcard()
	{
		// If any card is unselected, only the unselected ones are toggled on; if all four are
		// selected, all are toggled off. With cards 1 and 3 selected, cards 2 and 4 are toggled.
		// An unowned card stays unselected, so in that case the deselect-all branch is never
		// reached.
		if(false == button_slot01.will_use() ||
		   false == button_slot02.will_use() ||
		   false == button_slot03.will_use() ||
		   false == button_slot04.will_use())
		{
			if(false == button_slot01.will_use())
			{
				this.on_button_slot01( );
			}
			if(false == button_slot02.will_use())
			{
				this.on_button_slot02( );
			}
			if(false == button_slot03.will_use())
			{
				this.on_button_slot03( );
			}
			if(false == button_slot04.will_use())
			{
				this.on_button_slot04( );
			}
		}
		else
		{
			this.on_button_slot01( );
			this.on_button_slot02( );
			this.on_button_slot03( );
			this.on_button_slot04( );
		}
	}
	
	private void on_exit()
	{
		if( CPlayManager.GAME_TYPE.SINGLE_PLAY == CSingletonMonobehaviour<CPlayManager>.Instance.type )
		{
			// Stopping the countdown before anything else means no items are consumed and the game
			// never starts.
			base.StopAllCoroutines();
			
			CSingletonMonobehaviour<CPlayManager>.Instance.clear_resources();

			CMain.show();

			// The hitter is reset to the mounted character and main idle pose for the main screen.
			int hitter_idx	= CSingleton<CUserManager>.Instance.owner.item_manager.mount_items[ ITEM_TYPE.CHARACTER ];
			CSingletonMonobehaviour<CPlayManager>.Instance.update_hitter_size( hitter_idx );
			CSingletonMonobehaviour<CPlayManager>.Instance.update_hitter_animation( ANIMATION_TYPE.MAIN_IDLE );
			CSingletonMonobehaviour<CGameManager>.Instance.camera_animation( CCameraAnimation.CAMERA_ACTION.MAIN_VIEW );
		}
	}

	private void on_backbutton()
	{
		this.on_exit();
	}

	private void consume_select_items()
	{
		// Every selected slot is consumed and saved before the buff item is used.
		this.button_slot01.on_consume();
		this.button_slot02.on_consume();
		this.button_slot03.on_consume();
		this.button_slot04.on_consume();

		CSingletonMonobehaviour<CGameManager>.Instance.use_buff_item( );
	}

	public void on_start()
	{
		// Restarting the countdown cancels any earlier one; it runs for ReadyCount seconds.
		base.StopAllCoroutines();
		base.StartCoroutine( routine_start( CSingletonMonobehaviour<CPlayManager>.Instance.ReadyCount ) );

		CSingletonMonobehaviour<CSoundManager>.Instance.pause_bgm();
		CSingletonMonobehaviour<CSoundManager>.Instance.play("FX_GAME_START");

		// The stadium profile gets the player's name when logged in and null when not; with no
		// user info it is left unchanged.
		if( CSingletonMonobehaviour<CFacebookManager>.Instance.get_user_info() != null )
		{
			if( true == CSingletonMonobehaviour<CFacebookManager>.Instance.is_logged_in() )
			{
				CSingletonMonobehaviour<CGameManager>.Instance.update_stadium_user_profile( CSingletonMonobehaviour<CFacebookManager>.Instance.get_user_info().Name );
			}
			else
			{
				CSingletonMonobehaviour<CGameManager>.Instance.update_stadium_user_profile( null );
			}
		}
		CSingletonMonobehaviour<CGameManager>.Instance.update_stadium_user_logest( CSingleton<CUserManager>.Instance.owner.best_distance );
	}

	private IEnumerator routine_start( int timer )
	{
		// 모드별 투수 처리.
		if( CPlayManager.GAME_MODE.MODE_CLASSIC == CSingletonMonobehaviour<CPlayManager>.Instance.mode || 
            CPlayManager.GAME_MODE.MODE_ONE_OUT == CSingletonMonobehaviour<CPlayManager>.Instance.mode )
        {
            CSingletonMonobehaviour<CPlayManager>.Instance.instance_pitcher( );
        }
		else if( CPlayManager.GAME_MODE.MODE_SPEED == CSingletonMonobehaviour<CPlayManager>.Instance.mode )
		{
			CSingletonMonobehaviour<CPlayManager>.Instance.instance_pitching_machine( );
		}

		// Bonus objects are generated from the owner's level.
		CSingletonMonobehaviour<CPlayManager>.Instance.GetComponent<CBonusObjectManager>().generate( CSingleton<CUserManager>.Instance.owner.level );

		this.title_count.text	= string.Empty;
		this.title_count_outline.text	= string.Empty;			
		// The do-while always shows at least one number. A timer of 3 shows 3, 2 and 1 for a
		// second each; a timer of 0 shows 0 once for a second.
		do
		{
			this.title_count.text	= timer.ToString();
			this.title_count_outline.text	= timer.ToString();
			--timer;
			yield return new WaitForSeconds( 1.0f );
		} while( 0 < timer );

		// Items are consumed only after the countdown and after the game UI is refreshed, so
		// anything toggled during the countdown still counts.
		CSingletonMonobehaviour<CUIManager>.Instance.hide( UI_STATE.MAIN_START );	
		CSingletonMonobehaviour<CUIManager>.Instance.show( UI_STATE.GAME );
		CSingletonMonobehaviour<CUIManager>.Instance.show( UI_STATE.GAME_TOP );	

		CSingletonMonobehaviour<CUIManager>.Instance.get_component<CGame>().refresh();
		CSingletonMonobehaviour<CUIManager>.Instance.get_component<CGameTop>().refresh();
		consume_select_items();

		// Play begins last, once the UI is switched and the items are spent.
		CSingletonMonobehaviour<CPlayManager>.Instance.on_game_start();
	}
}
