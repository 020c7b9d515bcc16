using UnityEngine;

// The options' nation flag popup: shows the player's flag and opens the flag list to choose another.
public class CPopupFlag : CPopupNationFlag
{
    protected override void join_buttons()
    {
        CUIManager.add_button_event(transform.FindChild("button_ok").gameObject, gameObject, "on_ok");
        CUIManager.add_button_event(transform.FindChild("button_cancel").gameObject, gameObject, "on_cancel");
    }

    public void refresh()
    {
        show_flag(CSingletonMonobehaviour<CApiUser>.Instance.flag_number);
    }

    public static void show()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.POPUP_FLAG);
        CSingletonMonobehaviour<CUIManager>.Instance.get_component<CPopupFlag>().refresh();
    }

    private void on_ok()
    {
        CNetworkingFlag.show();
    }

    private void on_cancel()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.POPUP_FLAG);
    }

    private void on_backbutton()
    {
        on_cancel();
    }
}
