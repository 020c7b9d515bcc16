/*
 * Stores owned item counts keyed by table idx, each count capped at 999. add creates or raises an
 * entry, and remove decrements it and drops it at zero. The type queries cross-check
 * CTableManager.items, skipping keys it lacks. The stored count also serves as the item's level in
 * get_level and get_highest_level. get_level_to_color maps a level to a hex colour string in bands
 * of 100.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CInventory {

    public Dictionary<int, short> items {
        get;
        private set;
    }

    public readonly int MAX_ITEM_QUANTITY = 999;

    public CInventory() {
        items = new Dictionary<int, short>();
    }

    public void initialize() {
    }

    public void add( int idx, short quantity ) {

        // Negative amounts are ignored. A quantity of 0 still creates an entry holding 0.
        if (quantity < 0) {
            return;
        }

        short current = 0;
        if ( !items.ContainsKey(idx) ) {
            items.Add(idx, 0);
        } else {

            current = items[idx];
        }

        // The sum is computed as int, so it cannot wrap before clamping. For example, 990 + 20 =
        // 1010 becomes 999.
        short new_value = (short)Math.Min(current + quantity, MAX_ITEM_QUANTITY);
        items[idx] = new_value;
    }

    public void change(int idx_A, int idx_B) {

        // Both keys must already exist, or the lookup throws.
        short value_a = items[idx_A];
        items[idx_A] = items[idx_B];
        items[idx_B] = value_a;
    }

    public bool have(int idx) {
        return items.ContainsKey(idx);
    }

    /// <summary>
    /// 가지고 있는 아이템 갯수 가져오기. 
    /// </summary>
    /// <param name="type"></param>
    public int have_count(ITEM_TYPE type) {

        // This counts distinct entries, not quantities. Three bats with counts 5, 1 and 1 give 3.
        int result = 0;

        foreach (KeyValuePair<int, short> iter in items) {

            if (!CSingletonMonobehaviour<CTableManager>.Instance.items.ContainsKey(iter.Key)) {
                continue;
            }


            if (CSingletonMonobehaviour<CTableManager>.Instance.items[iter.Key].item_type == type) {
                result++;
            }
        }

        return result;
    }

    public int have_count_of_buy_type(BUY_TYPE type) {

        int result = 0;

        foreach (KeyValuePair<int, short> iter in items) {

            if (!CSingletonMonobehaviour<CTableManager>.Instance.items.ContainsKey(iter.Key)) {
                continue;
            }


            if (CSingletonMonobehaviour<CTableManager>.Instance.items[iter.Key].buy_type == type) {
                result++;
            }
        }

        return result;
    }
    /// <summary>
    /// 아이템에 조사 값을 준다.
    /// </summary>
    /// <param name="idx"></param>
    /// <returns></returns>
    public int get_level(int idx)
    {
        int result=0;

        // This throws if idx is not in the inventory.
        result = items[idx];
        return result;
    }
    public string get_level_to_color(int level)
    {
        string result = string.Empty;

        // For example, 150 gives "7dd6ff". Levels of 0 or less, and 999 itself (the cap), fall
        // through to the final branch, because the 900 band stops at 998.
        if (1<= level && level<= 99)
        {
            result = "ffeebb";
        }
        else if (100 <= level && level <= 199)
        {
            result = "7dd6ff";
        }
        else if (200 <= level && level <= 299)
        {
            result = "3bc1ff";
        }
        else if (300 <= level && level <= 399)
        {
            result = "caff3b";
        }
        else if (400 <= level && level <= 499)
        {
            result = "72ff00";
        }
        else if (500 <= level && level <= 599)
        {
            result = "00ff06";
        }
        else if (600 <= level && level <= 699)
        {
            result = "ffea00";
        }
        else if (700 <= level && level <= 799)
        {
            result = "ff9600";
        }
        else if (800 <= level && level <= 899)
        {
            result = "ff5400";
        }
        else if (900 <= level && level < 999)
        {
            result = "ff0000";
        }
        else
        {
            result = "c600ff";
        }
        return result;
    }

    public int get_highest_level(ITEM_TYPE type) {

        int result = 0;

        foreach (KeyValuePair<int, short> iter in items) {

            if (!CSingletonMonobehaviour<CTableManager>.Instance.items.ContainsKey(iter.Key)) {
                continue;
            }

            if (CSingletonMonobehaviour<CTableManager>.Instance.items[iter.Key].item_type != type) {
                continue;
            }

            // Returns 0 when no known item of the type is owned.
            if (result < iter.Value) {
                result = iter.Value;
            }

        }

        return result;
    }

    /// <summary>
    /// 해당 타입의 버프 아이템 받아오기. 교체버프 등
    /// </summary>
    /// <param name="type"></param>
    public Dictionary<int, short> get_buff_items(ITEM_TYPE type) {

        // A new dictionary is returned, so changing it does not alter the inventory.
        Dictionary<int , short> result = new Dictionary<int, short>();

        result.Clear();

        foreach ( KeyValuePair<int , short> iter in items) {

            if (!CSingletonMonobehaviour<CTableManager>.Instance.items.ContainsKey(iter.Key)) {
                continue;
            }

            if (CSingletonMonobehaviour<CTableManager>.Instance.items[iter.Key].item_type == type) {
                result[iter.Key] = iter.Value;
            }
        }

        return result;
    }

    public short get_buff_item_have_count(int idx) {

        short result = 0;

        // A missing idx yields 0.
        foreach( KeyValuePair<int , short> iter in items) {

            if(iter.Key == idx) {

                result = iter.Value;
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// 아이템 사용 시 하나씩 뺀다. ( 사용한 아이템을 반환한다. )
    /// </summary>
    /// <param name="idx">상품 인덱스</param>
    /// <returns></returns>
    public bool remove( int idx ) {

        if ( !items.ContainsKey(idx) ) {
            return false;
        }

        // An entry stored at zero or below is removed and reported as not used.
        if ( items[idx] <= 0 ) {
            items.Remove(idx);
            return false;
        }

        // An item with count 1 is used, its entry is removed and the method returns true.
        items[idx]--;
        if ( items[idx] <= 0 ) {
            items.Remove(idx);
        }

        return true;
    }

    public void clear() {

        items.Clear();
    }
}
