/*
 * Holds one character-size row: its index and a float ratio parsed from the "ratio" column, which
 * must be a valid float string.
 */
using UnityEngine;
using System.Collections;

public class RefCharacterSize
{
	public RefCharacterSize(Hashtable row)
	{
		idx = int.Parse(CTableManager.get_data(row, "idx").ToString());
		ratio = float.Parse (CTableManager.get_data (row, "ratio").ToString ());
	}
	
	public int idx { get; private set; }
	public float ratio { get; private set; }
}
