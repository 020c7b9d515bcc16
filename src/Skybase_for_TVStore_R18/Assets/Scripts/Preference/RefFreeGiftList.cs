/*
 * Stores one free-gift outcome with its coin amount and weight, and draws a weighted random coin
 * amount from the whole freegift_list. The draw depends on each row's probs_by_id already holding
 * the running total of the weights up to and including that row.
 */
using UnityEngine;
using System.Collections;

public class RefFreeGiftList
{
	public RefFreeGiftList(Hashtable row)
	{
		idx = int.Parse (CTableManager.get_data (row, "idx").ToString ());
		get_coin = int.Parse (CTableManager.get_data (row, "get_coin").ToString ());
        prob = int.Parse (CTableManager.get_data (row, "prob").ToString ());
	}

    public int idx { get; private set; }
    public int get_coin { get; private set; }
    public int prob { get; private set; }
    /// <summary>
    /// Cumulative weight bound, filled only through update_prob. The caller passes the previous
    /// row's bound, or uses the no-argument form for the first row.
    /// </summary>
    public int probs_by_id { get; private set; }

    public void update_prob()
    {
        update_prob(0);
    }

    public void update_prob(int prev_prob)
    {
        probs_by_id = prob + prev_prob;
    }

	/// <summary>
	/// Integer Random.Range excludes its upper limit, so target falls in 1..sum. With weights 30
	/// and 70, the bounds are 30 and 100, and a target of 31 picks the second row. The error log
	/// and the 0 return are reached only when no bound reaches the target.
	/// </summary>
	public static int get_random_get_coin()
	{
		int sum_of_prob = 0;
		for( int i = 0, i_count = CSingletonMonobehaviour<CTableManager>.Instance.freegift_list.Count; i < i_count; i++ )
			sum_of_prob += CSingletonMonobehaviour<CTableManager>.Instance.freegift_list[i].prob;
		
		int target = Random.Range(0, sum_of_prob) + 1;
		for( int i = 0, i_count = CSingletonMonobehaviour<CTableManager>.Instance.freegift_list.Count; i < i_count; i++ )
		{
			if( target <= CSingletonMonobehaviour<CTableManager>.Instance.freegift_list[i].probs_by_id )
				return CSingletonMonobehaviour<CTableManager>.Instance.freegift_list[i].get_coin;
		}

		Debug.LogError (string.Format ("Can't find index."));
		
		return 0;
	}
}
