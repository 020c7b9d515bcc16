using UnityEngine;

// The game stands still until it is resumed or left.
public class CPopupPause : MonoBehaviour
{
    void Awake()
    {
        CUIManager.add_button_event(transform.FindChild("button_resume").gameObject, gameObject, "on_resume");
        CUIManager.add_button_event(transform.FindChild("button_exit").gameObject, gameObject, "on_exit");
    }

    public void refresh()
    {
        Time.timeScale = 0f;
    }

    public static void show()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.POPUP_PAUSE);
        CSingletonMonobehaviour<CUIManager>.Instance.get_component<CPopupPause>().refresh();
    }

    void on_resume()
    {
        Time.timeScale = 1f;
        CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.POPUP_PAUSE);
    }

    void on_exit()
    {
        on_resume();
        CSingletonMonobehaviour<CPlayManager>.Instance.gameexit();
    }

    void on_backbutton()
    {
        on_resume();
    }
}
