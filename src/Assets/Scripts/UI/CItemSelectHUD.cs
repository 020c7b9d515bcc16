/*
 * Drives one item slot's overlay in an item selection list: a "new" or "limited" badge chosen from
 * the item table's product_type, and a level label plus star taken from the player's inventory.
 * initialize stores the item index that every later call reads, so it must run before show, hide
 * or refresh. show resets the overlay and then calls refresh, which falls back to hide when the
 * item is not owned. hide keeps the badge on unowned new or limited items, while hide_once clears
 * every part of the overlay.
 */
using UnityEngine;

public class CItemSelectHUD : MonoBehaviour
{
    /// <summary>
    /// Table and inventory index of the shown item; 0 makes refresh do nothing.
    /// </summary>
    private int idx;

    private UISprite root;
    private UILabel level;
    private UISprite star;
    private UISprite product_type_new;
    private UISprite product_type_limited;

    private void Awake()
    {
        root = transform.GetComponent<UISprite>();
        level = transform.FindChild("Label").GetComponent<UILabel>();
        star = transform.FindChild("star").GetComponent<UISprite>();
        product_type_new = transform.FindChild("new").GetComponent<UISprite>();
        product_type_limited = transform.FindChild("limited").GetComponent<UISprite>();
    }

    /// <summary>
    /// Picks at most one badge: product_type 1 shows "new", 2 shows "limited", and any other value
    /// leaves both hidden; ownership is not checked here.
    /// </summary>
    public void initialize(int idx)
    {
        this.idx = idx;
        product_type_new.gameObject.SetActive(false);
        product_type_limited.gameObject.SetActive(false);

        int product_type = CSingletonMonobehaviour<CTableManager>.Instance.items[idx].product_type;
        if (product_type == 1)
        {
            product_type_new.gameObject.SetActive(true);
        }
        else if (product_type == 2)
        {
            product_type_limited.gameObject.SetActive(true);
        }

    }

    /// <summary>
    /// Owned items get "MAX" or "LV n" text, a level-based color and a star; unowned items are sent
    /// to hide, which keeps their badge.
    /// </summary>
    private void refresh()
    {
        if (idx == 0)
        {
            return;
        }

        if (! CSingleton<CUserManager>.Instance.owner.item_manager.inventory.have(idx))
        {
            hide();
            return;
        }

        RefItem item = CSingletonMonobehaviour<CTableManager>.Instance.items[idx];
        // Stays 0 unless the inventory reports the item as owned.
        int item_level = 0;
        if (CSingleton<CUserManager>.Instance.owner.item_manager.inventory.have(item.idx))
        {
            item_level = CSingleton<CUserManager>.Instance.owner.item_manager.inventory.get_level(idx);
        }
        // The level is compared with the inventory's MAX_ITEM_QUANTITY, so an item at that value
        // reads "MAX" instead of "LV n".
        if (item_level == CSingleton<CUserManager>.Instance.owner.item_manager.inventory.MAX_ITEM_QUANTITY)
        {
            level.text = "MAX";
        }
        else
        {
            level.text = string.Format("LV {0}", item_level.ToString());
        }
        level.color = CMirotraUtility.hexToColor(CSingleton<CUserManager>.Instance.owner.item_manager.inventory.get_level_to_color(item_level));

        // The star marks the item whose level equals the highest level held for its item_type, so
        // several items of one type can show it when their levels tie.
        if (CSingleton<CUserManager>.Instance.owner.item_manager.inventory.get_highest_level(item.item_type) == item_level)
        {
            star.gameObject.SetActive(true);
        }
        else
        {
            star.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Both badges are cleared first, so at most one is turned back on, and only for an item not
    /// yet owned; refresh then sets the level text and star, and may hide the slot again.
    /// </summary>
    public void show()
    {
        root.enabled = true;
        level.gameObject.SetActive(true);
        star.gameObject.SetActive(true);
        product_type_new.gameObject.SetActive(false);
        product_type_limited.gameObject.SetActive(false);

        if (CSingletonMonobehaviour<CTableManager>.Instance.items[idx].product_type == 1 &&
            !CSingleton<CUserManager>.Instance.owner.item_manager.inventory.have(idx))
        {
            product_type_new.gameObject.SetActive(true);
        }
        if (CSingletonMonobehaviour<CTableManager>.Instance.items[idx].product_type == 2 &&
            !CSingleton<CUserManager>.Instance.owner.item_manager.inventory.have(idx))
        {
            product_type_limited.gameObject.SetActive(true);
        }

        refresh();
    }

    /// <summary>
    /// Hides the slot frame, level and star but leaves the "new" or "limited" badge visible on an
    /// unowned item of that product type.
    /// </summary>
    public void hide()
    {
        root.enabled = false;
        level.gameObject.SetActive(false);
        star.gameObject.SetActive(false);

        if (CSingletonMonobehaviour<CTableManager>.Instance.items[idx].product_type == 1 &&
            !CSingleton<CUserManager>.Instance.owner.item_manager.inventory.have(idx))
        {
            product_type_new.gameObject.SetActive(true);
        }
        if (CSingletonMonobehaviour<CTableManager>.Instance.items[idx].product_type == 2 &&
            !CSingleton<CUserManager>.Instance.owner.item_manager.inventory.have(idx))
        {
            product_type_limited.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Unlike hide, also clears both badges, so nothing of the overlay stays visible.
    /// </summary>
    public void hide_once()
    {
        root.enabled = false;
        level.gameObject.SetActive(false);
        star.gameObject.SetActive(false);
        product_type_new.gameObject.SetActive(false);
        product_type_limited.gameObject.SetActive(false);
    }
}
