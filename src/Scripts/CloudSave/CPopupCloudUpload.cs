using UnityEngine;

// Asks to upload this device's progress to the cloud save, showing it beside the cloud's one.
// ok uploads (CCloudSaveManager.save shows CPopupCloudUploadOk when done).
public class CPopupCloudUpload : MonoBehaviour
{
    UILabel local;
    UILabel cloud;

    void Awake()
    {
        local = transform.FindChild("local").GetComponent<UILabel>();
        cloud = transform.FindChild("cloud").GetComponent<UILabel>();

        CUIManager.add_button_event(transform.FindChild("button_ok").gameObject, gameObject, "on_ok");
        CUIManager.add_button_event(transform.FindChild("button_cancel").gameObject, gameObject, "on_cancel");
    }

    // The cloud's progress comes with refresh(data).
    public void refresh()
    {
        local.text = summary(CSingleton<CUserManager>.Instance.owner.ToString());
        cloud.text = string.Empty;
        CSingletonMonobehaviour<CCloudSaveManager>.Instance.fetch();
    }

    public void refresh(string data)
    {
        cloud.text = summary(data);
    }

    // "Lv.12  34,567" from a saved user (CUser's json)
    public static string summary(string data)
    {
        System.Collections.Hashtable user = XUtil.MiniJSON.jsonDecode(data) as System.Collections.Hashtable;
        if (user == null || user["level"] == null || user["gold"] == null) return string.Empty;
        return string.Format("Lv.{0}  {1:N0}", user["level"], System.Convert.ToInt64(user["gold"]));
    }

    public static void show()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.POPUP_CLOUD_UPLOAD);
        CSingletonMonobehaviour<CUIManager>.Instance.get_component<CPopupCloudUpload>().refresh();
    }

    void on_ok()
    {
        CSingletonMonobehaviour<CCloudSaveManager>.Instance.save();
    }

    void on_cancel()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.POPUP_CLOUD_UPLOAD);
    }

    void on_backbutton()
    {
        on_cancel();
    }
}
