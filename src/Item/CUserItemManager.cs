/*
 * Groups a user's inventory, their item options and the equipped item idx per ITEM_TYPE. clear
 * resets all three. set_item and decrease_item forward to the inventory, and equip fills or
 * overwrites a category's slot.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CUserItemManager {

    /// <summary>
    /// 가지고 있는 상품
    /// Key : item.shop_idx
    /// Value : Count
    /// </summary>
    public CInventory inventory {
        get;
        private set;
    }

    public CItemOptionContainer item_option_container {
        get;
        private set;
    }

    /// <summary>
    /// 장착된 아이템
    /// </summary>
    public Dictionary<ITEM_TYPE, int> mount_items {
        get;
        private set;
    }

    public CUserItemManager() {
        inventory = new CInventory();
        item_option_container = new CItemOptionContainer();
        mount_items = new Dictionary<ITEM_TYPE, int>();
    }

    public void clear() {
        inventory.clear();
        item_option_container.clear();
        mount_items.Clear();
    }

    public void equip(ITEM_TYPE category, int idx) {

        // The first equip for a category adds the slot, and later calls replace its idx.
        if (!mount_items.ContainsKey(category)) {
            mount_items.Add(category, idx);
            return;
        }

        mount_items[category] = idx;
    }

    /// <summary>
    /// 상품사용
    /// </summary>
    /// <param name="idx"></param>
    public void decrease_item(int idx) {

        inventory.remove(idx);
    }

    public void set_item(int idx, short amount = 1) {

        inventory.add(idx, amount);
    }


    #region

    public void test_inventory() {

        if (inventory == null)
            inventory = new CInventory();

        // Traces the cap on idx 1: 999 stays 999, +1 stays 999, +999 and +32767 stay 999, and the
        // negative amount is ignored, so the log shows 999.
        inventory.add(1, 999);
        inventory.add(1, 1);
        inventory.add(1, 999);
        inventory.add(1, Int16.MaxValue);
        inventory.add(1, Int16.MinValue);

        Debug.Log("item quantity " + inventory.items[1]);

        // This clears the whole inventory, not only idx 1.
        inventory.clear();
    }

    #endregion
}
