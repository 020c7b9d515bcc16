using UnityEngine;

// Tells that this account is barred from the networked games (CApiUser.state); ok closes it.
public class CPopupHack : MonoBehaviour
{
    void Awake()
    {
        CUIManager.add_button_event(transform.FindChild("button_ok").gameObject, gameObject, "on_ok");
    }

    public static void show()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.POPUP_HACK);
    }

    void on_ok()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.POPUP_HACK);
    }

    void on_backbutton()
    {
        on_ok();
    }
}
