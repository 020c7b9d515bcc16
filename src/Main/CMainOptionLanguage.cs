/*
 * Language picker with fifteen buttons, each tied by array index to one Localization language
 * name. Awake captures the normal and selected colors from the scene and picks the current button
 * from the active language. Each click handler sets Localization.language, records its button, and
 * calls refresh, which paints every button normal and then paints the current one selected.
 */
using UnityEngine;
using System;

public class CMainOptionLanguage : MonoBehaviour
{
	/// <summary>
	/// Pairs a button's UIButton with its "txt" label so both can be recoloured together.
	/// </summary>
	[Serializable]
	public class Button
	{
		public UIButton button;
		public UILabel txt;

		public Button( Transform trans )
		{
			button = trans.GetComponent< UIButton >();
			txt = trans.FindChild( "txt" ).GetComponent< UILabel >();
		}

		/// <summary>
		/// Sets defaultColor, the button's resting color, along with the label color.
		/// </summary>
		public void update_color( Color button_color, Color label_color )
		{
			button.defaultColor = button_color;
			txt.color = label_color;
		}
	}

	[Serializable]
	public class ButtonColor
	{
		public Color normal_button;
		public Color normal_label;
		public Color selected_button;
		public Color selected_label;
	}

	/// <summary>
	/// Always points to an element of buttons once Awake has run.
	/// </summary>
	Button current_button;

	Button[] buttons;

	ButtonColor define_button_color;

	void Awake()
	{
		// Index order must match the switch below and the on_button_NN handlers, for example index
		// 4 is Japanese in both places.
		buttons = new Button[]
		{
			new Button( transform.FindChild( "button_01" ) ),
			new Button( transform.FindChild( "button_02" ) ),
			new Button( transform.FindChild( "button_03" ) ),
			new Button( transform.FindChild( "button_04" ) ),
			new Button( transform.FindChild( "button_05" ) ),
			new Button( transform.FindChild( "button_06" ) ),
			new Button( transform.FindChild( "button_07" ) ),
			new Button( transform.FindChild( "button_08" ) ),
			new Button( transform.FindChild( "button_09" ) ),
			new Button( transform.FindChild( "button_10" ) ),
			new Button( transform.FindChild( "button_11" ) ),
			new Button( transform.FindChild( "button_12" ) ),
			new Button( transform.FindChild( "button_13" ) ),
			new Button( transform.FindChild( "button_14" ) ),
			new Button( transform.FindChild( "button_15" ) )
		};

		CUIManager.add_button_event( buttons[ 0 ].button.gameObject, gameObject, "on_button_01" );
		CUIManager.add_button_event( buttons[ 1 ].button.gameObject, gameObject, "on_button_02" );
		CUIManager.add_button_event( buttons[ 2 ].button.gameObject, gameObject, "on_button_03" );
		CUIManager.add_button_event( buttons[ 3 ].button.gameObject, gameObject, "on_button_04" );
		CUIManager.add_button_event( buttons[ 4 ].button.gameObject, gameObject, "on_button_05" );
		CUIManager.add_button_event( buttons[ 5 ].button.gameObject, gameObject, "on_button_06" );
		CUIManager.add_button_event( buttons[ 6 ].button.gameObject, gameObject, "on_button_07" );
		CUIManager.add_button_event( buttons[ 7 ].button.gameObject, gameObject, "on_button_08" );
		CUIManager.add_button_event( buttons[ 8 ].button.gameObject, gameObject, "on_button_09" );
		CUIManager.add_button_event( buttons[ 9 ].button.gameObject, gameObject, "on_button_10" );
		CUIManager.add_button_event( buttons[ 10 ].button.gameObject, gameObject, "on_button_11" );
		CUIManager.add_button_event( buttons[ 11 ].button.gameObject, gameObject, "on_button_12" );
		CUIManager.add_button_event( buttons[ 12 ].button.gameObject, gameObject, "on_button_13" );
		CUIManager.add_button_event( buttons[ 13 ].button.gameObject, gameObject, "on_button_14" );
		CUIManager.add_button_event( buttons[ 14 ].button.gameObject, gameObject, "on_button_15" );
		CUIManager.add_button_event( transform.FindChild( "button_back" ).gameObject, gameObject, "on_back" );

		// Colors are read from the scene before refresh can overwrite them: button_02 gives the
		// unselected look and button_01 the selected look. The prefab must therefore be built with
		// button_01 styled as selected.
		define_button_color = new ButtonColor();
		define_button_color.normal_button = buttons[ 1 ].button.defaultColor;
		define_button_color.normal_label = buttons[ 1 ].txt.color;
		define_button_color.selected_button = buttons[ 0 ].button.defaultColor;
		define_button_color.selected_label = buttons[ 0 ].txt.color;

		// Any language not listed falls back to the English button at index 1.
		switch ( Localization.language )
		{
			case "Korean":
				current_button = buttons[ 0 ];
				break;
			case "English":
				current_button = buttons[ 1 ];
				break;
			case "ChineseSimplified":
				current_button = buttons[ 2 ];
				break;
			case "ChineseTraditional":
				current_button = buttons[ 3 ];
				break;
			case "Japanese":
				current_button = buttons[ 4 ];
				break;
			case "Spanish":
				current_button = buttons[ 5 ];
				break;
			case "French":
				current_button = buttons[ 6 ];
				break;
			case "Italian":
				current_button = buttons[ 7 ];
				break;
			case "Portuguese":
				current_button = buttons[ 8 ];
				break;
			case "German":
				current_button = buttons[ 9 ];
				break;
			case "Russian":
				current_button = buttons[ 10 ];
				break;
			case "Vietnamese":
				current_button = buttons[ 11 ];
				break;
			case "Indonesian":
				current_button = buttons[ 12 ];
				break;
			case "Thai":
				current_button = buttons[ 13 ];
				break;
			case "Arabic":
				current_button = buttons[ 14 ];
				break;
			default:
				current_button = buttons[ 1 ];
				break;
		}

	}

	/// <summary>
	/// Every button is painted normal, then only current_button is painted selected. For example,
	/// with Japanese active, fourteen buttons are normal and button_05 is highlighted.
	/// </summary>
	public void refresh( )
	{
		for ( int i = 0, length = buttons.Length; i < length; i++ )
		{
			buttons[ i ].update_color( define_button_color.normal_button, define_button_color.normal_label );
		}

		current_button.update_color( define_button_color.selected_button, define_button_color.selected_label );
	}

	/// <summary>
	/// Hides all other UI before showing the picker, then repaints it.
	/// </summary>
	public static void show( )
	{
		CSingletonMonobehaviour< CUIManager >.Instance.hide_all();
		CSingletonMonobehaviour< CUIManager >.Instance.show( UI_STATE.MAIN_OPTION_LANGUAGE );
		CSingletonMonobehaviour< CUIManager >.Instance.get_component< CMainOptionLanguage >().refresh();
	}

	/// <summary>
	/// Each handler sets a language string that must match the corresponding switch case in Awake,
	/// so the same button is highlighted when the language is read back.
	/// </summary>
	void on_button_01( )
	{
		Localization.language = "Korean";
		current_button = buttons[ 0 ];

		refresh();
	}

	void on_button_02( )
	{
		Localization.language = "English";
		current_button = buttons[ 1 ];

		refresh();
	}

	void on_button_03( )
	{
		Localization.language = "ChineseSimplified";
		current_button = buttons[ 2 ];

		refresh();
	}

	void on_button_04( )
	{
		Localization.language = "ChineseTraditional";
		current_button = buttons[ 3 ];

		refresh();
	}

	void on_button_05( )
	{
		Localization.language = "Japanese";
		current_button = buttons[ 4 ];

		refresh();
	}

	void on_button_06( )
	{
		Localization.language = "Spanish";
		current_button = buttons[ 5 ];

		refresh();
	}

	void on_button_07( )
	{
		Localization.language = "French";
		current_button = buttons[ 6 ];

		refresh();
	}

	void on_button_08( )
	{
		Localization.language = "Italian";
		current_button = buttons[ 7 ];

		refresh();
	}

	void on_button_09( )
	{
		Localization.language = "Portuguese";
		current_button = buttons[ 8 ];

		refresh();
	}

	void on_button_10( )
	{
		Localization.language = "German";
		current_button = buttons[ 9 ];

		refresh();
	}

	void on_button_11( )
	{
		Localization.language = "Russian";
		current_button = buttons[ 10 ];

		refresh();
	}

	void on_button_12( )
	{
		Localization.language = "Vietnamese";
		current_button = buttons[ 11 ];

		refresh();
	}

	void on_button_13( )
	{
		Localization.language = "Indonesian";
		current_button = buttons[ 12 ];

		refresh();
	}

	void on_button_14( )
	{
		Localization.language = "Thai";
		current_button = buttons[ 13 ];

		refresh();
	}

	void on_button_15( )
	{
		Localization.language = "Arabic";
		current_button = buttons[ 14 ];

		refresh();
	}

	/// <summary>
	/// Returns to the options screen, whose show hides this picker through hide_all.
	/// </summary>
	void on_back( )
	{
		CMainOption.show();
	}

	void on_backbutton( )
	{
		on_back();
	}

}
