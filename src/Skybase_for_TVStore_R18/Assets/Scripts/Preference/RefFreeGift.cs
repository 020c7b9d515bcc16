/*
 * Holds a free-gift row's index and its cooldown_time as a plain integer parsed from the table.
 */
using UnityEngine;
using System.Collections;

public class RefFreeGift
{
	public RefFreeGift(Hashtable row)
	{
        idx = int.Parse(CTableManager.get_data(row, "idx").ToString());
		cooldown_time = int.Parse (CTableManager.get_data (row, "cooldown_time").ToString ());
	}
	
	public int idx { get; private set; }
	public int cooldown_time { get; private set; }
}
