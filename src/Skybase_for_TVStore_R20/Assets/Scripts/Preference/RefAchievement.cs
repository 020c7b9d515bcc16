/*
 * Holds an achievement row: its index, a type matched by name with NONE as the fallback, the
 * integer condition, and an id taken from the "key" column.
 */
using UnityEngine;
using System.Collections;

public class RefAchievement
{
	public RefAchievement(Hashtable row)
	{
		idx = int.Parse(CTableManager.get_data(row, "idx").ToString());
		achievement_type = (ACHIEVEMENT_TYPE)CTableManager.find_matched_type (row, "achievement_type", ACHIEVEMENT_TYPE.NONE);
		condition = int.Parse(CTableManager.get_data(row, "condition").ToString());
		id = CTableManager.get_data (row, "key").ToString ();
	}
	
	public int idx { get; private set; }
	public ACHIEVEMENT_TYPE achievement_type { get; private set; }
	public int condition { get; private set; }
	public string id { get; private set; }    
}
