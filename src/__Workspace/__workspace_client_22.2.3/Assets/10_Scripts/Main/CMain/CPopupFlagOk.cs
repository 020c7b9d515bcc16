using UnityEngine;

// Tells the player that the new nation flag is saved.
public class CPopupFlagOk : CPopupNationFlag
{
    protected override void join_buttons()
    {
        CUIManager.add_button_event(transform.FindChild("button_ok").gameObject, gameObject, "on_ok");
    }

    public void refresh()
    {
        show_flag(CSingletonMonobehaviour<CApiUser>.Instance.flag_number);
    }

    public static void show()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.POPUP_FLAG_OK);
        CSingletonMonobehaviour<CUIManager>.Instance.get_component<CPopupFlagOk>().refresh();
    }

    private void on_ok()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.POPUP_FLAG_OK);
    }

    private void on_backbutton()
    {
        on_ok();
    }
}
