/*
 * Shows the upgrade popup with the player's runes split across two labels and, on confirm,
 * upgrades the item currently centred in the item-select coverflow. The static show opens the
 * popup through CUIManager and then calls refresh. on_ok checks the rune cost and the item's
 * level, then hands the item to CUpgradeManager. The finish callback it registers refreshes both
 * this popup and the item list.
 */
using UnityEngine;

public class CPopupUpgrade : MonoBehaviour
{
    UILabel big_no;
    UILabel small_no;

    private void Awake()
    {
        Transform root = transform.FindChild("levelup");
        big_no = root.FindChild("big_no").GetComponent<UILabel>();
        small_no = root.FindChild("small_no").GetComponent<UILabel>();

        CUIManager.add_button_event(root.FindChild("button_ok").gameObject, gameObject, "on_ok");
        CUIManager.add_button_event(root.FindChild("button_cancel").gameObject, gameObject, "on_cancel");
    }

    public void refresh()
    {
        int rune = CSingleton<CUserManager>.Instance.owner.rune;
        // Runes split into whole groups of four plus a remainder: 10 runes gives big 2 and small
        // 2.
        int big = rune / 4;
        int small = rune % 4;
        big_no.text = big.ToString("N0");
        small_no.text = small.ToString("N0");
    }

    public static void show()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.POPUP_UPGRADE);
        CSingletonMonobehaviour<CUIManager>.Instance.get_component<CPopupUpgrade>().refresh();
    }

    void on_ok()
    {
        if (CSingleton<CUserManager>.Instance.owner.is_enough_rune(CUpgradeManager.COST) == false)
        {
            return;
        }

        RefItem ref_item = CSingletonMonobehaviour<CUIManager>.Instance.get_component<CItemSelect>().coverflow.get_current_object().GetComponent<CCoverFlowSlot>().ref_item;
        // An item not yet in the inventory counts as level 0.
        int ref_level = 0;
        if (CSingleton<CUserManager>.Instance.owner.item_manager.inventory.have(ref_item.idx))
        {
            ref_level = CSingleton<CUserManager>.Instance.owner.item_manager.inventory.get_level(ref_item.idx);
        }

        if (ref_level == CSingleton<CUserManager>.Instance.owner.item_manager.inventory.MAX_ITEM_QUANTITY)
        {
            return;
        }

        // The handler is set before upgrade is called so it is in place when the upgrade finishes.
        // Plain assignment replaces any handler set earlier.
        CUpgradeManager.OnUpgradeFinished = () =>
        {
            refresh();
            CSingletonMonobehaviour<CUIManager>.Instance.get_component<CItemSelect>().refresh();
        };
        CSingletonMonobehaviour<CUpgradeManager>.Instance.upgrade(ref_item);
    }

    void on_cancel()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.POPUP_UPGRADE);
    }

    void on_backbutton()
    {
        on_cancel();
    }
}
