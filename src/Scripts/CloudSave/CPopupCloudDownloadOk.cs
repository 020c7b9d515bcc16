using UnityEngine;

// Asks before this device's progress is replaced by the cloud's; ok loads it (CCloudSaveManager.load
// closes both popups when done).
public class CPopupCloudDownloadOk : MonoBehaviour
{
    void Awake()
    {
        CUIManager.add_button_event(transform.FindChild("button_ok").gameObject, gameObject, "on_ok");
        CUIManager.add_button_event(transform.FindChild("button_cancel").gameObject, gameObject, "on_cancel");
    }

    void on_ok()
    {
        CSingletonMonobehaviour<CCloudSaveManager>.Instance.load();
    }

    void on_cancel()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.POPUP_CLOUD_DOWNLOAD_OK);
    }

    void on_backbutton()
    {
        on_cancel();
    }
}
