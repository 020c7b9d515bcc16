using UnityEngine;

// Tells the player that the new nation flag is saved.
public class CPopupFlagOk : MonoBehaviour
{
    private UISprite flag;
    private UILabel country_name;

    private void Awake()
    {
        flag = transform.FindChild("flag").GetComponent<UISprite>();
        country_name = transform.FindChild("name").GetComponent<UILabel>();

        CUIManager.add_button_event(transform.FindChild("button_ok").gameObject, gameObject, "on_ok");
    }

    public void refresh()
    {
        int nation = CSingletonMonobehaviour<CApiUser>.Instance.flag_number;
        flag.spriteName = RefNationFlag.get_resources_name(nation);
        country_name.text = RefNationFlag.get_country_name(nation);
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
