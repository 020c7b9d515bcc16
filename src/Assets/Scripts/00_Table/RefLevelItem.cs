/*
 * Holds item level rows, pairing a level with the count read from need_homerun_num as req_exp.
 * is_level_up reads an owned item's level and its "exp" option from the user's item manager, then
 * checks that exp against the requirement for that level.
 */
using UnityEngine;
using System.Collections;

public class RefLevelItem
{
	public RefLevelItem(Hashtable row)
	{
		level   = short.Parse(CTableManager.get_data(row, "lv").ToString());
		req_exp = int.Parse(CTableManager.get_data(row, "need_homerun_num").ToString());
	}
	public short level   { get; private set; }
	public int   req_exp { get; private set; }
	
	//아이템 레벨업 체크
	public static bool is_level_up(int idx)
	{
		// Stays false when the item is not owned; otherwise it is true once current exp reaches
		// the requirement, equality included, e.g. 10 of 10 counts as a level up.
		bool flag = false;
		
		//해당 idx의 아이템을 보유하고 있다면
		if(CSingleton<CUserManager>.Instance.owner.item_manager.inventory.have(idx))
		{
			//보유한 아이템의 레벨을 가져온다
			int level = CSingleton<CUserManager>.Instance.owner.item_manager.inventory.get_level(idx);

			//현재 경험치 가져오고
			int current_exp = CSingleton<CUserManager>.Instance.owner.item_manager.item_option_container.get_option(idx, "exp");

			//요구 경험치 가져오고
			int require_exp = get_require_exp(level);

			//현재값이 요구값 보다 높으면 레벨업
			flag = (current_exp < require_exp) ? false : true;
		}

		return flag;
	}
	
	/// <summary>
	/// Levels 1..Count map to index level - 1. Any other level, including 0 or a negative one,
	/// falls back to index 0 and returns the first row's requirement instead of throwing.
	/// </summary>
	public static int get_require_exp(int level)
	{
		int calc_level = 0;
		
		if ( 0 < level && level <= CSingletonMonobehaviour<CTableManager>.Instance.level_of_item.Count)
		{
			calc_level = level - 1;
		}

		int require_exp = CSingletonMonobehaviour<CTableManager>.Instance.level_of_item[calc_level].req_exp;
		
		return require_exp;
	}
	
	public static int get_max_level()
	{
		int count = CSingletonMonobehaviour<CTableManager>.Instance.level_of_item.Count;
		int idx   = count - 1;
		int level = CSingletonMonobehaviour<CTableManager>.Instance.level_of_item[idx].level;
		
		return level;
	}
}
