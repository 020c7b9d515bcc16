/*
 * Describes the bonus-stage object quantities unlocked from a minimum account level. find picks
 * the row for a given level by scanning the table in order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RefBonusStage
{
	public RefBonusStage(Hashtable row)
	{
		account_level = int.Parse (CTableManager.get_data (row, "min_lv").ToString ());
		
		quantity_by_type = new Dictionary<BONUS_OBJECT_TYPE, int>();
		// Each BONUS_OBJECT_TYPE name is used as a column name, so the row needs a numeric column
		// for every enum member.
		foreach( BONUS_OBJECT_TYPE type in System.Enum.GetValues(typeof(BONUS_OBJECT_TYPE)) )
		{
			int quantity = int.Parse (CTableManager.get_data (row, type.ToString()).ToString ());
			quantity_by_type.Add (type, quantity);
		}
	}

    public int account_level { get; private set; }
    public Dictionary<BONUS_OBJECT_TYPE, int> quantity_by_type { get; private set; }

    public int get_quantity(BONUS_OBJECT_TYPE object_type)
    {
        if (!quantity_by_type.ContainsKey(object_type)) return 0;
        return quantity_by_type[object_type];
    }

	/// <summary>
	/// Assumes rows sorted by ascending min level, and returns the last row whose level does not
	/// exceed the argument. With levels 1, 10, 20 and an argument of 15, i = 2 stops the scan and
	/// row 1 is returned. Levels below the first row get row 0. An empty table makes last -1, and
	/// the indexer throws.
	/// </summary>
	public static RefBonusStage find(int account_level) {
		for (int i = 0; i < CSingletonMonobehaviour<CTableManager>.Instance.bonus_stage.Count; ++i) {
		    if (account_level < CSingletonMonobehaviour<CTableManager>.Instance.bonus_stage [i].account_level) {
				return CSingletonMonobehaviour<CTableManager>.Instance.bonus_stage [Mathf.Max(i - 1, 0)];
			}
		}
		
		int last = CSingletonMonobehaviour<CTableManager>.Instance.bonus_stage.Count - 1;
		
		return CSingletonMonobehaviour<CTableManager>.Instance.bonus_stage [last];
	}
}
