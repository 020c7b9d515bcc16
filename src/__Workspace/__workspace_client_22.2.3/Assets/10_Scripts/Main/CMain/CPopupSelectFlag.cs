using UnityEngine;

// Asks to confirm the flag chosen in the flag list, then saves it on the game's server.
public class CPopupSelectFlag : MonoBehaviour
{
    private UISprite flag;
    private UILabel country_name;

    private void Awake()
    {
        flag = transform.FindChild("flag").GetComponent<UISprite>();
        country_name = transform.FindChild("name").GetComponent<UILabel>();

        CUIManager.add_button_event(transform.FindChild("button_ok").gameObject, gameObject, "on_ok");
        CUIManager.add_button_event(transform.FindChild("button_cancel").gameObject, gameObject, "on_cancel");
    }

    public void refresh()
    {
        int nation = CSingletonMonobehaviour<CUIManager>.Instance.get_component<CNetworkingFlag>().select_nation_code;
        flag.spriteName = RefNationFlag.get_resources_name(nation);
        country_name.text = RefNationFlag.get_country_name(nation);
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
