/*
 * Maps one in-app purchase row to its reward amounts and to its per-store product ids. Static
 * helpers search CTableManager's inapp_list by table index or by product id. They return 0 when
 * nothing matches, so callers must treat 0 as "not found". Every helper reads the shared table on
 * each call, so it must be loaded before any of them run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RefInappList
{
	public RefInappList(Hashtable row)
	{
		idx = int.Parse (CTableManager.get_data (row, "idx").ToString ());
		title = CTableManager.get_data (row, "title").ToString ();
		product_id = CTableManager.get_data (row, "product_id").ToString ();
		google_play = CTableManager.get_data (row, "google_play").ToString ();
		ios_appstore = CTableManager.get_data (row, "ios_appstore").ToString ();
		one_store = CTableManager.get_data (row, "one_store").ToString ();
		reward_coin = int.Parse (CTableManager.get_data (row, "reward_coin").ToString ());
		reward_rune = int.Parse (CTableManager.get_data (row, "reward_rune").ToString ());
	}
	
	public int idx { get; private set; }
	public string title { get; private set; }
	public string product_id { get; private set; }
	public string google_play{ get; private set; }
	public string ios_appstore { get; private set; }
	public string one_store { get; private set; }
	public int reward_coin { get; private set; }
	public int reward_rune { get; private set; }

    /// <summary>
    /// Unlike the other properties, this one has a public setter and the constructor never sets it,
    /// so it stays null until other code fills in the store's formatted price.
    /// </summary>
    public string localized_price_string { get; set; }

	/// <summary>
	/// Returns the coin reward for a table index, or 0 when inapp_list has no entry for that index.
	/// </summary>
	public static int get_reward_gold( int idx )
	{
		int result = 0;
		if (CSingletonMonobehaviour<CTableManager>.Instance.inapp_list.ContainsKey( idx ))
			result = CSingletonMonobehaviour<CTableManager>.Instance.inapp_list [idx].reward_coin;
		
		return result;
	}

	/// <summary>
	/// Same lookup as get_reward_gold, but returns reward_rune, with 0 for an unknown index.
	/// </summary>
	public static int get_reward_rune( int idx )
	{
		int result = 0;
		if( CSingletonMonobehaviour<CTableManager>.Instance.inapp_list.ContainsKey(idx) )
			result = CSingletonMonobehaviour<CTableManager>.Instance.inapp_list[idx].reward_rune;

		return result;
	}

	/// <summary>
	/// Scans inapp_list in enumeration order and returns the idx of the first row whose generic
	/// product_id matches exactly. It returns 0 when no row matches.
	/// </summary>
	public static int get_idx_by_id (string product_id)
	{
		foreach (KeyValuePair<int, RefInappList> pair in CSingletonMonobehaviour<CTableManager>.Instance.inapp_list) {
			if (pair.Value.product_id == product_id) {
				return pair.Value.idx;
			}
		}
		
		return 0;
	}

	/// <summary>
	/// Collects the one_store id of every row in dictionary enumeration order. Duplicates and empty
	/// values are kept as they are.
	/// </summary>
	public static string[] get_product_ids_of_one_store()
	{
		List<string> ids = new List< string >();
		ids.Clear ();
		
		foreach (KeyValuePair<int, RefInappList> pair in CSingletonMonobehaviour<CTableManager>.Instance.inapp_list) {
			ids.Add (pair.Value.one_store);
		}
		
		return ids.ToArray ();
	}

	/// <summary>
	/// Reverse of get_product_ids_of_one_store: the first row whose one_store id equals the
	/// argument gives its idx, otherwise 0.
	/// </summary>
	public static int get_idx_by_product_id_of_one_store (string product_id)
	{
		foreach (KeyValuePair<int, RefInappList> pair in CSingletonMonobehaviour<CTableManager>.Instance.inapp_list) {
			if (pair.Value.one_store == product_id) {
				return pair.Value.idx;
			}
		}
		
		return 0;
	}
}
