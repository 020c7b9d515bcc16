/*
 * Connects the two mode buttons under the main screen to the on_mode01 and on_mode02 handlers on
 * this object.
 */
using UnityEngine;

public class CMainUnderButton : MonoBehaviour
{
    // Use this for initialization
	void Awake( )
	{
		CUIManager.add_button_event( this.transform.FindChild( "button_Mode1" ).gameObject	, this.gameObject		, "on_mode01" );
		CUIManager.add_button_event( this.transform.FindChild( "button_Mode2" ).gameObject	, this.gameObject		, "on_mode02" );
	}

	private void on_mode01( )
	{
	}

	private void on_mode02( )
	{
	}
}
