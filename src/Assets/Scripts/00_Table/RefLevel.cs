/*
 * Turns each level table row into typed values and offers static lookups over CTableManager's
 * levels list. The lookups treat that list as ordered, with entry i holding level i+1 and the last
 * entry holding the top level. get_level searches for the row whose inclusive EXP_Min..EXP_Max
 * range holds a total exp. is_level_up compares exp with the cap of the current level's row.
 */
using UnityEngine;
using System.Collections;

public class RefLevel
{
	public RefLevel(Hashtable row)
	{
		level      = byte.Parse(CTableManager.get_data(row, "Lv").ToString());
		exp_min    = long.Parse(CTableManager.get_data(row, "EXP_Min").ToString());
		exp_max    = long.Parse(CTableManager.get_data(row, "EXP_Max").ToString());
		power      = int.Parse(CTableManager.get_data(row, "Power").ToString());
		critical_ratio = float.Parse(CTableManager.get_data(row, "Critical").ToString());
		coin       = int.Parse(CTableManager.get_data(row, "Coin").ToString());
		rune_small = int.Parse(CTableManager.get_data(row, "Rune_small").ToString());
		// rune_big stores four times the table value, e.g. a cell of 3 becomes 12; every other
		// field keeps the parsed number as is.
		rune_big	 = int.Parse(CTableManager.get_data(row, "Rune_big").ToString()) * 4;
        homerun_reward = int.Parse(CTableManager.get_data(row, "homerun_rwd").ToString());
        perfect_reward = int.Parse(CTableManager.get_data(row, "perfect_rwd").ToString());				
	}

	public byte  level			{ get; private set; }
	public long  exp_min 		{ get; private set; }
	public long  exp_max		{ get; private set; }
	public int 	 power			{ get; private set; }
	public float critical_ratio { get; private set; }
	public int 	 coin			{ get; private set; }
	public int 	 rune_small		{ get; private set; }
	public int 	 rune_big		{ get; private set; }
    public int homerun_reward { get; private set; }
    public int perfect_reward { get; private set; }

	/// <summary>
	/// Linear scan with both bounds inclusive, where the first matching row wins; returns null when
	/// exp lies in no range, e.g. below the first minimum or above the last maximum.
	/// </summary>
	public static RefLevel get_level(long exp)
	{
		for(int i = 0, max = CSingletonMonobehaviour<CTableManager>.Instance.levels.Count; i < max; ++i)
		{
			RefLevel level = CSingletonMonobehaviour<CTableManager>.Instance.levels[i];
			
			//레벨 범위 체크
			if((level.exp_min <= exp) && (exp <= level.exp_max))
			{
				return level;
			}
		}
		
		//모든 범위 체크에 실패
		return null;
	}
	
	/// <summary>
	/// current_level is 1-based and read at index current_level - 1, so 0 or a level past the list
	/// end throws. Example: level 3 with exp_max 500 gives true for exp 501 and false for exp 500.
	/// </summary>
	public static bool is_level_up(int current_level, long current_exp)
	{
		//최대치 체크
		RefLevel level = CSingletonMonobehaviour<CTableManager>.Instance.levels[current_level - 1];
		bool level_up_flag = (level.exp_max < current_exp);
		
		return level_up_flag;
	}
	
	/// <summary>
	/// Takes the last entry's level, so an empty list throws here and in get_max_exp.
	/// </summary>
	public static int get_max_level()
	{
		int count = CSingletonMonobehaviour<CTableManager>.Instance.levels.Count;
		int idx   = count - 1;
		int level = CSingletonMonobehaviour<CTableManager>.Instance.levels[idx].level;
		
		return level;
	}
	
	public static long get_max_exp()
	{
		int count = CSingletonMonobehaviour<CTableManager>.Instance.levels.Count;
		int idx   = count - 1;
		long exp  = CSingletonMonobehaviour<CTableManager>.Instance.levels[idx].exp_max;
		
		return exp;
	}
}
