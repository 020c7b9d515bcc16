/*
 * A confirmation popup opened from CPopupChangeLevel. OK registers a completion callback on
 * CChangeLevelManager and then starts the change. When that callback runs, it hides both popups
 * and refreshes the item select screen. Cancel and back hide only this popup.
 */
using UnityEngine;

public class CPopupChangeLevelOk : MonoBehaviour
{
    private void Awake()
    {
        CUIManager.add_button_event(transform.FindChild("button_ok").gameObject, this.gameObject, "on_ok");
        CUIManager.add_button_event(transform.FindChild("button_cancel").gameObject, this.gameObject, "on_cancel");
    }

    public void refresh()
    {
    }

    public static void show()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.POPUP_CHANGE_LV_OK);
        CSingletonMonobehaviour<CUIManager>.Instance.get_component<CPopupChangeLevelOk>().refresh();
    }

    private void on_ok()
    {
        var ref_item = CSingletonMonobehaviour<CUIManager>.Instance.get_component<CItemSelect>().coverflow.get_current_object().GetComponent<CCoverFlowSlot>().ref_item;

        // 변경 처리
        CChangeLevelManager.OnChangeLevelFinished = () =>
        {
            CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.POPUP_CHANGE_LV);
            CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.POPUP_CHANGE_LV_OK);

            CSingletonMonobehaviour<CUIManager>.Instance.get_component<CItemSelect>().refresh();
        };
        CSingletonMonobehaviour<CChangeLevelManager>.Instance.change_level();
    }

    private void on_cancel()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.POPUP_CHANGE_LV_OK);
    }

    private void on_backbutton()
    {
        on_cancel();
    }
}
