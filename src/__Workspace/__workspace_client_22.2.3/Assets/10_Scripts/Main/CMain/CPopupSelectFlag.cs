using UnityEngine;

// Asks to confirm the flag chosen in the flag list, then saves it on the game's server.
public class CPopupSelectFlag : CPopupNationFlag
{
    protected override void join_buttons()
    {
        CUIManager.add_button_event(transform.FindChild("button_ok").gameObject, gameObject, "on_ok");
        CUIManager.add_button_event(transform.FindChild("button_cancel").gameObject, gameObject, "on_cancel");
    }

    public void refresh()
    {
        show_flag(CSingletonMonobehaviour<CUIManager>.Instance.get_component<CNetworkingFlag>().select_nation_code);
    }

    public static void show()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.POPUP_SELECT_FLAG);
        CSingletonMonobehaviour<CUIManager>.Instance.get_component<CPopupSelectFlag>().refresh();
    }

    private void on_ok()
    {
        int nation = CSingletonMonobehaviour<CUIManager>.Instance.get_component<CNetworkingFlag>().select_nation_code;

        CSingletonMonobehaviour<CApiUser>.Instance.change_flag(nation, () =>
        {
            CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.POPUP_SELECT_FLAG);
            CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.NETWORKING_FLAG);
            CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.POPUP_FLAG);
            CPopupFlagOk.show();
        });
    }

    private void on_cancel()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.POPUP_SELECT_FLAG);
    }

    private void on_backbutton()
    {
        on_cancel();
    }
}
