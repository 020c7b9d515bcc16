/*
 * A popup built around CChangeLevelManager that shows the user's rune balance and a current and a
 * target item. refresh splits the rune count into groups of four plus a remainder, refreshes the
 * manager, then shows the name and owned amount of both items. The change button moves the target
 * on and redraws only the target row. OK opens the confirm popup only when the user has enough
 * runes for CChangeLevelManager.COST.
 */
using UnityEngine;

public class CPopupChangeLevel : MonoBehaviour
{
    private Transform b_change;
    private UILabel big_no;
    private UILabel small_no;
    private UILabel pay_no;

    private ChangeLevelData[] data;

    private void Awake()
    {
        Transform change = transform.FindChild("levelup");
        // This is the same object that is wired to on_change below; it is cached here so refresh
        // can hide it.
        b_change = change.FindChild("change").FindChild("b_change");
        big_no = change.FindChild("big_no").GetComponent<UILabel>();
        small_no = change.FindChild("small_no").GetComponent<UILabel>();
        pay_no = change.FindChild("back").FindChild("Label").GetComponent<UILabel>();

        Transform items = change.FindChild("change");
        data = new ChangeLevelData[2];
        data[0] = new ChangeLevelData(items.FindChild("name1"), items.FindChild("no1"));
        data[1] = new ChangeLevelData(items.FindChild("name2"), items.FindChild("no2"));

        CUIManager.add_button_event(change.FindChild("button_ok").gameObject, this.gameObject, "on_ok");
        CUIManager.add_button_event(change.FindChild("button_cancel").gameObject, this.gameObject, "on_cancel");
        CUIManager.add_button_event(items.FindChild("b_change").gameObject, this.gameObject, "on_change");
    }

    public void refresh()
    {
        int rune = CSingleton<CUserManager>.Instance.owner.rune;
        // The rune count is shown as whole groups of four plus a remainder; for example, 10 runes
        // give 2 and 2.
        int total_level = rune / 4;
        int small_dec = rune % 4;

        big_no.text = total_level.ToString("N0");
        small_no.text = small_dec.ToString("N0");

        // The price label shows this literal 20, while on_ok checks against
        // CChangeLevelManager.COST.
        int cost_rune = 20;
        pay_no.text = string.Format("x{0}", cost_rune);

        // The manager is refreshed before current_idx, target_idx and highest_idx_list are read
        // below.
        CSingletonMonobehaviour<CChangeLevelManager>.Instance.refresh();

        // # 현재 아이템
        RefItem ref_item = CSingletonMonobehaviour<CTableManager>.Instance.items[CSingletonMonobehaviour<CChangeLevelManager>.Instance.current_idx];
        // The row's number is the owned amount from the inventory, keyed by the item's idx.
        data[0].refresh(ref_item.name, CSingleton<CUserManager>.Instance.owner.item_manager.inventory.items[ref_item.idx]);

        // # 타겟 아이템
        ref_item = CSingletonMonobehaviour<CTableManager>.Instance.items[CSingletonMonobehaviour<CChangeLevelManager>.Instance.target_idx];
        data[1].refresh(ref_item.name, CSingleton<CUserManager>.Instance.owner.item_manager.inventory.items[ref_item.idx]);

        // # 타겟 아이템 설정 단추
        bool is_visible = ! (CSingletonMonobehaviour<CChangeLevelManager>.Instance.highest_idx_list.Count <= 1);
        b_change.gameObject.SetActive(is_visible);
    }

    /// <summary>
    /// Unlike the lobby, this does not call hide_all, so other UI states that are shown stay shown.
    /// </summary>
    public static void show()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.POPUP_CHANGE_LV);
        CSingletonMonobehaviour<CUIManager>.Instance.get_component<CPopupChangeLevel>().refresh();
    }

    /// <summary>
    /// Moves the target selection right by one and redraws only the target row. The current item
    /// row and the rune counts stay as they were.
    /// </summary>
    private void on_change()
    {
        CSingletonMonobehaviour<CChangeLevelManager>.Instance.taget_select_right();

        // # 타겟 아이템
        var ref_item = CSingletonMonobehaviour<CTableManager>.Instance.items[CSingletonMonobehaviour<CChangeLevelManager>.Instance.target_idx];
        data[1].refresh(ref_item.name, CSingleton<CUserManager>.Instance.owner.item_manager.inventory.items[ref_item.idx]);
    }

    private void on_ok()
    {
        // Without enough runes the click does nothing, and no message is shown here.
        if (!CSingleton<CUserManager>.Instance.owner.is_enough_rune(CChangeLevelManager.COST)) return;

        CPopupChangeLevelOk.show();
    }

    private void on_cancel()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.POPUP_CHANGE_LV);
    }

    private void on_backbutton()
    {
        on_cancel();
    }

    public class ChangeLevelData
    {
        public ChangeLevelData(Transform name, Transform level)
        {
            this.name = name.GetComponent<UILabel>();
            this.level = level.GetComponent<UILabel>();
        }

        public UILabel name { get; private set; }
        public UILabel level { get; private set; }

        public void refresh(string name, short level)
        {
            this.name.text = name;
            this.level.text = level.ToString();
        }
    }
}
