/*
 * Describes a consumable whose effect value grows with the owner's level. The constructor links
 * each row to the RefItem with the same idx, so the items table must be loaded first. The static
 * get_value computes the current value on demand from the owner's experience.
 */
using UnityEngine;
using System.Collections;

public class RefConsumable
{
	public RefConsumable(Hashtable row)
	{
		idx = int.Parse (CTableManager.get_data (row, "idx").ToString ());
		// Fails when items has no entry for this idx.
		ref_item = CSingletonMonobehaviour<CTableManager>.Instance.items [idx];
		base_value = int.Parse (CTableManager.get_data (row, "base").ToString ());	
        upgrade_ratio = int.Parse(CTableManager.get_data(row, "upgrade").ToString());
	}
	
	public int idx { get; private set; }
	public RefItem ref_item { get; private set; }
	public int base_value { get; private set; }
    public int upgrade_ratio { get; private set; }

	public static int get_value( CONSUMABLE_TYPE type )
	{
		return get_value ((int)type);
	}

	/// <summary>
	/// Level comes from the owner's exp and is capped at 100, so value = base + (level / 10) *
	/// upgrade with integer division. For example, level 57 with base 20 and upgrade 3 gives 20 + 5
	/// * 3 = 35. Any level from 100 up gives at most 10 steps.
	/// </summary>
	public static int get_value( int idx )
	{
		RefConsumable consumable = CSingletonMonobehaviour<CTableManager>.Instance.consumable [idx];
		int level = RefLevel.get_level( CSingleton<CUserManager>.Instance.owner.exp ).level;
        level = (level <= 100) ? level : 100;

        return consumable.base_value + ((level / 10) * consumable.upgrade_ratio);
	}

}
