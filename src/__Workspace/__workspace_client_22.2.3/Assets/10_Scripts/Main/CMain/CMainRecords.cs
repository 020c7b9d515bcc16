/*
 * Shows the owner's records: Awake caches four labels by child name, and refresh fills them with
 * best score, best distance, total home runs and best combo.
 */
using UnityEngine;

public class CMainRecords : MonoBehaviour
{
	// member
	private UILabel	no_bestscore;
	private UILabel	no_longest;
	private UILabel	no_homerun;
	private UILabel	no_combo;
	
	// Use this for initialization
	void Awake()
	{
		this.no_bestscore	= this.transform.FindChild( "no_bestscore" ).GetComponent<UILabel>();
		this.no_longest		= this.transform.FindChild( "no_longest" ).GetComponent<UILabel>();
		this.no_homerun		= this.transform.FindChild( "no_homerun" ).GetComponent<UILabel>();
		this.no_combo		= this.transform.FindChild( "no_combo" ).GetComponent<UILabel>();
	}

	// Method
	public void refresh()
	{
		// "N0" adds group separators and no decimals, so 12345 shows as "12,345" under a culture
		// that groups with commas.
		this.no_bestscore.text	= CSingleton<CUserManager>.Instance.owner.best_score.ToString( "N0" );
		this.no_longest.text	= CSingleton<CUserManager>.Instance.owner.best_distance.ToString( "N0" );
		this.no_homerun.text	= CSingleton<CUserManager>.Instance.owner.total_homerun.ToString( "N0" );
		this.no_combo.text		= CSingleton<CUserManager>.Instance.owner.best_combo.ToString( "N0" );
	}
}
