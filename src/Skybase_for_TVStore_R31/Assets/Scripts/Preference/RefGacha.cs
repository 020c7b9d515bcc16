/*
 * Draws random gacha rewards in two weighted stages. The first stage picks a pool type from the
 * gacha table. The second picks an entry inside that pool, either character/bat or item, and
 * returns its ref_idx. Both stages compare a target in 1..sum with each row's probs_by_id. Those
 * cumulative bounds must have been filled in table order through update_prob before any draw.
 * get_item_idx_char_only draws only character entries and works out its bounds locally.
 */
using UnityEngine;
using System;
using System.Collections;

public class RefGacha
{
    public RefGacha(Hashtable row)
	{
        pool_type = (GACHA_POOL_TYPE)CTableManager.find_matched_type(row, "item_type", GACHA_POOL_TYPE.CHAR_BAT);
		prob = int.Parse (CTableManager.get_data (row, "get_prob").ToString ());
    }

    public GACHA_POOL_TYPE pool_type { get; private set; }
    public int prob { get; private set; }
    /// <summary>
    /// Running total of prob up to this row. It is set only by update_prob from the previous row's
    /// bound.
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

	public static int get_random_item_idx ()
	{
        GACHA_POOL_TYPE selected_type = GACHA_POOL_TYPE.CHAR_BAT;

        int char_type_sum_of_prob = 0;
        for (int i = 0, i_count = CSingletonMonobehaviour<CTableManager>.Instance.gacha.Count; i < i_count; i++)
            char_type_sum_of_prob += CSingletonMonobehaviour<CTableManager>.Instance.gacha[i].prob;

        // If no bound reaches the target, selected_type keeps its CHAR_BAT starting value.
        int type_target = UnityEngine.Random.Range(0, char_type_sum_of_prob) + 1;
        for (int i = 0, i_count = CSingletonMonobehaviour<CTableManager>.Instance.gacha.Count; i < i_count; i++)
        {
            if (type_target <= CSingletonMonobehaviour<CTableManager>.Instance.gacha[i].probs_by_id)
            {
                selected_type = CSingletonMonobehaviour<CTableManager>.Instance.gacha[i].pool_type;
                break;
            }
        }

        // With pool weights 5 and 15, the bounds are 5 and 20, and a target of 6..20 returns the
        // second entry. A pool type other than these two falls through to the error log.
        if( selected_type == GACHA_POOL_TYPE.CHAR_BAT ) {
            int sum_of_prob = 0;
            for (int i = 0, i_count = CSingletonMonobehaviour<CTableManager>.Instance.gacha_pool_char_bat.Count; i < i_count; i++)
                sum_of_prob += CSingletonMonobehaviour<CTableManager>.Instance.gacha_pool_char_bat[i].prob;

		    int target = UnityEngine.Random.Range(0, sum_of_prob) + 1;
		    for (int i = 0, i_count = CSingletonMonobehaviour<CTableManager>.Instance.gacha_pool_char_bat.Count; i < i_count; i++)
		    {
                if (target <= CSingletonMonobehaviour<CTableManager>.Instance.gacha_pool_char_bat[i].probs_by_id)
                    return CSingletonMonobehaviour<CTableManager>.Instance.gacha_pool_char_bat[i].ref_idx;
            }
        }
        else if( selected_type == GACHA_POOL_TYPE.ITEM ) {
            int sum_of_prob = 0;
            for (int i = 0, i_count = CSingletonMonobehaviour<CTableManager>.Instance.gacha_pool_item.Count; i < i_count; i++)
                sum_of_prob += CSingletonMonobehaviour<CTableManager>.Instance.gacha_pool_item[i].prob;

		    int target = UnityEngine.Random.Range(0, sum_of_prob) + 1;
		    for (int i = 0, i_count = CSingletonMonobehaviour<CTableManager>.Instance.gacha_pool_item.Count; i < i_count; i++)
		    {
                if (target <= CSingletonMonobehaviour<CTableManager>.Instance.gacha_pool_item[i].probs_by_id)
                    return CSingletonMonobehaviour<CTableManager>.Instance.gacha_pool_item[i].ref_idx;
            }
        }

		Debug.LogError (string.Format ("Can't find index."));

		return 0;
	}

    /// <summary>
    /// Keeps only character entries from the character/bat pool, checked through the items table,
    /// which must contain every ref_idx. The stored probs_by_id would be wrong for this filtered
    /// list, so the bounds are summed here. For example, character weights 5 and 15 with target 12
    /// give 5, then 20, and return the second entry.
    /// </summary>
    public static int get_item_idx_char_only()
    {
        System.Collections.Generic.List< RefGachaPool > chars = new System.Collections.Generic.List< RefGachaPool >();
        chars.Clear();

        for(int i = 0; i < CSingletonMonobehaviour<CTableManager>.Instance.gacha_pool_char_bat.Count; i++) {
            int idx = CSingletonMonobehaviour<CTableManager>.Instance.gacha_pool_char_bat[i].ref_idx;
            if( CSingletonMonobehaviour<CTableManager>.Instance.items[idx].item_type != ITEM_TYPE.CHARACTER ) {
                continue;
            }

            chars.Add( CSingletonMonobehaviour<CTableManager>.Instance.gacha_pool_char_bat[i] );
        }

        int sum_of_prob = 0;
        for (int i = 0, i_count = chars.Count; i < i_count; i++)
            sum_of_prob += chars[i].prob;

	    int target = UnityEngine.Random.Range(0, sum_of_prob) + 1;
        int probs_so_far = 0;
	    for (int i = 0, i_count = chars.Count; i < i_count; i++)
	    {
            probs_so_far += chars[i].prob;
            if (target <= probs_so_far)
                return chars[i].ref_idx;
        }

		Debug.LogError (string.Format ("Can't find index."));

		return 0;        
    }
}

/// <summary>
/// One entry in a gacha pool. ref_idx is read from the row's "idx" column, and must_have is true
/// only when its column equals exactly 1. probs_by_id follows the same cumulative rule as RefGacha.
/// </summary>
public class RefGachaPool
{
    public RefGachaPool(Hashtable row)
    {
        ref_idx = int.Parse(CTableManager.get_data(row, "idx").ToString());
        name = CTableManager.get_data(row, "name").ToString();
        prob = int.Parse(CTableManager.get_data(row, "get_prob").ToString());
        must_have = (int.Parse(CTableManager.get_data(row, "must_have").ToString()) == 1) ? true : false;
    }

    public int ref_idx { get; private set; }
    public string name { get; private set; }
    public int prob { get; private set; }
    public bool must_have { get; private set; }
    public int probs_by_id { get; private set; }

    public void update_prob()
    {
        update_prob(0);
    }

    public void update_prob(int prev_prob)
    {
        probs_by_id = prob + prev_prob;
    }
}
