/*
 * Provides a paged flag picker. CNetworkingFlag owns one CNetworkingFlagNation for each child of
 * "flag", and update_panel gives each slot one nation code for the current page; slots whose code
 * is missing from the nation table are hidden. Choosing a slot stores its code on the panel and
 * redraws, so the chosen flag turns yellow. Ok opens the confirm popup only when a code is
 * selected, while cancel and back clear the choice and hide the panel.
 */
using UnityEngine;

[System.Serializable]
public class CNetworkingFlagNation : MonoBehaviour
{
	public	UISprite		button { get; private set; }
	public	UISprite		flag { get; private set; }
	public	UILabel			name { get; private set; }
	private int				nation_code;

	void Awake( )
	{
		this.button				= transform.GetComponent<UISprite>();
		this.flag				= transform.FindChild( "flag" ).GetComponent<UISprite>();
		this.name				= transform.FindChild( "name" ).GetComponent<UILabel>();
	}

	public void refresh( int nation_code )
	{
		this.nation_code			= nation_code;

		// Codes not present in the table hide their slot instead of showing an empty flag.
		if( true == CSingletonMonobehaviour<CTableManager>.Instance.nation_flag.ContainsKey( this.nation_code ) )
		{
			this.button.gameObject.SetActive( true );

			RefNationFlag	ref_nation_flag		= CSingletonMonobehaviour<CTableManager>.Instance.nation_flag[ this.nation_code ];
			this.flag.spriteName				= ref_nation_flag.resource_name;
			this.name.text						= ref_nation_flag.text;

			// 국가선택변수 불러오기.
			int selected						= CSingletonMonobehaviour<CUIManager>.Instance.get_component<CNetworkingFlag>().select_nation_code;
			// 선택된 국가인지 검사. ( 선택된 국가면 노랑색, 아니면 흰색으로 보이도록 처리. )
			if( this.nation_code == selected )
			{
				this.button.color	= Color.yellow;
			}
			else
			{
				this.button.color	= Color.white;
			}
		}
		else
		{
			this.button.gameObject.SetActive( false );
		}
	}
	

	public void on_select()
	{
		// The whole panel is redrawn so the old selection turns white and the new one yellow.
		CSingletonMonobehaviour<CUIManager>.Instance.get_component<CNetworkingFlag>().on_select_nation( this.nation_code );
		CSingletonMonobehaviour<CUIManager>.Instance.get_component<CNetworkingFlag>().update_panel();
	}	
}

public class CNetworkingFlag : MonoBehaviour
{
	private const byte							COUNT_PER_PAGE			= 20;
	private const byte							PAGE_MIN_NUM			= 01;
	private const byte							PAGE_MAX_NUM			= 10;

	private byte								current_page_num;

	private CNetworkingFlagNation[]				nations;

	public	int									select_nation_code { get; private set; }

	void Awake()
	{
		Transform								root				= this.transform.FindChild( "flag" );
		this.nations							= new CNetworkingFlagNation[ root.childCount ];
		for( int i = 0, length = root.childCount ; i < length ; ++i )
		{
			// The slot component is added at runtime, and each button event targets the slot
			// itself so its own on_select runs.
			this.nations[ i ]					= root.GetChild( i ).gameObject.AddComponent<CNetworkingFlagNation>();
			CUIManager.add_button_event( root.GetChild( i ).gameObject, root.GetChild( i ).gameObject, "on_select" );
		}

		CUIManager.add_button_event( this.transform.FindChild( "button_right" ).gameObject, this.gameObject, "on_button_right" );
		CUIManager.add_button_event( this.transform.FindChild( "button_left" ).gameObject, this.gameObject, "on_button_left" );
		CUIManager.add_button_event( this.transform.FindChild( "button_ok" ).gameObject, this.gameObject, "on_ok" );
		CUIManager.add_button_event( this.transform.FindChild( "button_cancel" ).gameObject, this.gameObject, "on_cancel" );
	}

	public void refresh()
	{
		this.current_page_num	= PAGE_MIN_NUM;
		// Each showing starts at page 1 with nothing selected; code 0 means no choice.
		this.select_nation_code	= 0;

		this.update_panel();
	}

	public static void show()
	{
		CSingletonMonobehaviour<CUIManager>.Instance.show( UI_STATE.NETWORKING_FLAG );
		CSingletonMonobehaviour<CUIManager>.Instance.get_component<CNetworkingFlag>().refresh();
	}

	public void update_panel()
	{
		// Page p covers codes 20p-19 to 20p, so page 1 gives 1..20 and page 10 gives 181..200,
		// which stays within byte range. Each page fills slots 0..19, so "flag" needs at least 20
		// children.
		byte														upper_page_num			= (byte)( COUNT_PER_PAGE		* this.current_page_num );
		byte														lower_page_num			= (byte)( upper_page_num		- ( COUNT_PER_PAGE - 1 ) );

		for( byte i = lower_page_num, index = 0 ; i <= upper_page_num ; ++i, ++index )
		{
			this.nations[ index ].refresh( i );							// Panel
		}
	}

	public void on_select_nation( int nation_code )
	{	
		this.select_nation_code		= nation_code;
	}

	private void on_button_right()
	{
		++this.current_page_num;
		if( this.current_page_num > PAGE_MAX_NUM )
		{
			// Paging is clamped to 1..10 rather than wrapping.
			this.current_page_num	= PAGE_MAX_NUM;
		}

		this.update_panel();
	}

	private void on_button_left()
	{
		--this.current_page_num;
		if( this.current_page_num < PAGE_MIN_NUM )
		{
			// Decrementing from 1 gives 0, which the clamp raises back to 1.
			this.current_page_num	= PAGE_MIN_NUM;
		}

		this.update_panel();
	}

	private void on_ok()
	{
		// 선택된 국기가 없으면.
		if( 0 == this.select_nation_code )
		{
			return;
		}

		// Confirmation of the chosen code is left to the popup.
		CPopupSelectFlag.show();
	}

	private void on_cancel()
	{
		this.select_nation_code	= 0;
		CSingletonMonobehaviour<CUIManager>.Instance.hide( UI_STATE.NETWORKING_FLAG );
	}

	private void on_backbutton()
	{
		// Back behaves like cancel.
		this.on_cancel();
	}
}
