using UnityEngine;

// Shows the cloud save's progress and when it was saved; ok asks to take it (CPopupCloudDownloadOk).
public class CPopupCloudDownload : MonoBehaviour
{
    UILabel date;
    UILabel cloud;
    string cloud_data;

    void Awake()
    {
        date = transform.FindChild("date").GetComponent<UILabel>();
        cloud = transform.FindChild("cloud").GetComponent<UILabel>();

        CUIManager.add_button_event(transform.FindChild("button_ok").gameObject, gameObject, "on_ok");
        CUIManager.add_button_event(transform.FindChild("button_cancel").gameObject, gameObject, "on_cancel");
    }

    // The cloud's progress comes with refresh(date, data).
    public void refresh()
    {
        cloud_data = null;
        date.text = string.Empty;
        cloud.text = string.Empty;
        CSingletonMonobehaviour<CCloudSaveManager>.Instance.fetch();
    }

    public void refresh(string saved_date, string data)
    {
        cloud_data = data;
        date.text = saved_date;
        cloud.text = CPopupCloudUpload.summary(data);
    }

    public static void show()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.POPUP_CLOUD_DOWNLOAD);
        CSingletonMonobehaviour<CUIManager>.Instance.get_component<CPopupCloudDownload>().refresh();
    }

    void on_ok()
    {
        if (string.IsNullOrEmpty(cloud_data)) return;
        CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.POPUP_CLOUD_DOWNLOAD_OK);
    }

    void on_cancel()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.POPUP_CLOUD_DOWNLOAD);
    }

    void on_backbutton()
    {
        on_cancel();
    }
}
