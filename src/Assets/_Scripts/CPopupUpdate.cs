using UnityEngine;

// Tells that a newer version is in the store: update opens the store's page; later closes it.
// It is shown once a run.
public class CPopupUpdate : MonoBehaviour
{
    public bool show_this_popup { get; private set; }

    void Awake()
    {
        CUIManager.add_button_event(transform.FindChild("button_ok").gameObject, gameObject, "on_update");
        CUIManager.add_button_event(transform.FindChild("button_cancel").gameObject, gameObject, "on_cancel");
    }

    public void refresh()
    {
        show_this_popup = true;
    }

    public static void show()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.POPUP_UPDATE);
        CSingletonMonobehaviour<CUIManager>.Instance.get_component<CPopupUpdate>().refresh();
    }

    void on_update()
    {
        if (CSOGameSettings.INAPP_BILLING_TYPE.ONE_STORE == CSingletonMonobehaviour<CGameManager>.Instance.cso_game_settings.inapp_billing_type)
            Application.OpenURL("onestore://common/product/YOUR_ONESTORE_PRODUCT_ID?view_type=1");
        else
            Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_APP_ID");

        on_cancel();
    }

    void on_cancel()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.POPUP_UPDATE);
    }

    void on_backbutton()
    {
        on_cancel();
    }
}
