using UnityEngine;

// Tells that what was asked can't be had now (no video to watch, nothing to join with).
public class CPopupSorry : MonoBehaviour
{
    void Awake()
    {
        CUIManager.add_button_event(transform.FindChild("button_ok").gameObject, gameObject, "on_ok");
    }

    public static void show()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.POPUP_SORRY);
        CSingletonMonobehaviour<CSoundManager>.Instance.play("FX_UI_BYTTON_FAIL");
    }

    void on_ok()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.POPUP_SORRY);
    }

    void on_backbutton()
    {
        on_ok();
    }
}
