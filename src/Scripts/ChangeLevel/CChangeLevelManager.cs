/*
 * Lets the player swap the enhancement level of the selected item with another owned item of the
 * same type, at a rune cost. refresh must run first. It reads the item centered in the item-select
 * coverflow and finds the highest level owned for that item type. It then collects every inventory
 * item of that type at that level as a swap target. taget_select_right cycles through those
 * targets. change_level charges COST runes, calls the inventory swap, saves the user to the local
 * save file and raises OnChangeLevelFinished.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CChangeLevelManager : CSingletonMonobehaviour<CChangeLevelManager>
{
    public delegate void CChangeLevelManagerDelegate();

    public const int COST = 80;
    public static CChangeLevelManagerDelegate OnChangeLevelFinished;
    public List<int> highest_idx_list { get; private set; }
    public int current_idx { get; private set; }
    public int target_idx { get; private set; }

    /// <summary>
    /// Position of the current target in highest_idx_list; it wraps back to 0 past the end, so with
    /// 3 targets it runs 0, 1, 2, 0.
    /// </summary>
    private int target_list_index;

    void Awake()
    {
        highest_idx_list = new List<int>();
    }

    public void refresh()
    {
        current_idx = 0;
        highest_idx_list.Clear();
        target_list_index = 0;

        // 1. idx를 받는다.
        int item_idx = CSingletonMonobehaviour<CUIManager>.Instance.get_component<CItemSelect>().coverflow.get_current_object().GetComponent<CCoverFlowSlot>().ref_item.idx;

        // 2. 아이템 타입을 구한다
        ITEM_TYPE item_type = CSingletonMonobehaviour<CTableManager>.Instance.items[item_idx].item_type;

        // 3. 그 타입의 최대 강화치를 구한다.
        int highest_level = CSingleton<CUserManager>.Instance.owner.item_manager.inventory.get_highest_level(item_type);

        // 4. 그 타입의 강화치가 가장 높은거의 idx를 리스트에 저장한다.
        foreach (var item in CSingleton<CUserManager>.Instance.owner.item_manager.inventory.items)
        {
            // 테이블에 존재하지 않는 예외 처리
            if (!CSingletonMonobehaviour<CTableManager>.Instance.items.ContainsKey(item.Key))
            {
                // Inventory entries with no row in the item table are skipped, because indexing
                // the table with them would throw.
                continue;
            }

            if (CSingletonMonobehaviour<CTableManager>.Instance.items[item.Key].item_type != item_type)
            {
                continue;
            }

            if (item.Value == highest_level)
            {
                highest_idx_list.Add(item.Key);
            }
        }

        // 5. idx 리스트 확인
        current_idx = item_idx;
        target_idx = highest_idx_list[target_list_index];
    }

    public void taget_select_right()
    {
        target_list_index++;
        if (highest_idx_list.Count <= target_list_index)
        {
            target_list_index = 0;
        }
        
        target_idx = highest_idx_list[target_list_index];
    }

    public void change_level()
    {
        // The cost is passed as a negative delta, so 80 becomes -80.
        CSingleton<CUserManager>.Instance.owner.update_rune(-1 * COST);

        // 6. user info change
        CSingleton<CUserManager>.Instance.owner.item_manager.inventory.change(current_idx, target_idx);

        // 7. data save
        CSingleton<CSaveFileManager>.Instance.save(CSingleton<CUserManager>.Instance.owner.ToString());

        if (OnChangeLevelFinished != null)
        {
            OnChangeLevelFinished();
        }
    }
}
