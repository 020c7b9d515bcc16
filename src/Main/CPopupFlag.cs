using UnityEngine;

// The options' nation flag popup: shows the player's flag and opens the flag list to choose another.
public class CPopupFlag : MonoBehaviour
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
        int nation = CSingletonMonobehaviour<CApiUser>.Instance.flag_number;
        flag.spriteName = RefNationFlag.get_resources_name(nation);
        flag.gameObject.SetActive(nation != 0);
        country_name.text = RefNationFlag.get_country_name(nation);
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
