using UnityEngine;

// Tells that the progress is in the cloud save now.
public class CPopupCloudUploadOk : MonoBehaviour
{
    void Awake()
    {
        CUIManager.add_button_event(transform.FindChild("button_ok").gameObject, gameObject, "on_ok");
    }

    void on_ok()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.POPUP_CLOUD_UPLOAD_OK);
    }

    void on_backbutton()
    {
        on_ok();
    }
}
