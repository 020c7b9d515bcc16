using System.Collections.Generic;
using UnityEngine;

// The Facebook post box: the gifts and invitation thanks sent to this user (app requests), each
// worth coins as its slot shows (a gift 200, an invitation 5000); receive takes them all.
public class CPopupPostBox : MonoBehaviour
{
    UIGrid grid;

    void Awake()
    {
        grid = transform.FindChild("Scroll View").FindChild("UIGrid").GetComponent<UIGrid>();
        GameObject original_slot = grid.transform.FindChild("slot").gameObject;
        CSingletonMonobehaviour<CMultipleUIObjectManager>.Instance.make_objectpool(UI_STATE.POPUP_POST_BOX, original_slot, 5);
        original_slot.SetActive(false);

        CUIManager.add_button_event(transform.FindChild("button_receive").gameObject, gameObject, "on_receive");
        CUIManager.add_button_event(transform.FindChild("button_close").gameObject, gameObject, "on_close");
    }

    public void refresh()
    {
        CSingletonMonobehaviour<CMultipleUIObjectManager>.Instance.restore_all_to_pool(UI_STATE.POPUP_POST_BOX);

        foreach (FB_AppRequest request in pending())
        {
            GameObject go = CSingletonMonobehaviour<CMultipleUIObjectManager>.Instance.pop(UI_STATE.POPUP_POST_BOX);
            CFacebookAppRequestSlot slot = go.GetComponent<CFacebookAppRequestSlot>();
            slot.fb_apprequest = request;
            go.SetActive(true);
            slot.refresh();
        }
        grid.Reposition();
    }

    public static void show()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.POPUP_POST_BOX);
        CSingletonMonobehaviour<CUIManager>.Instance.get_component<CPopupPostBox>().refresh();
    }

    static List<FB_AppRequest> pending()
    {
        return CSingletonMonobehaviour<CFacebookAppRequestCache>.Instance.get_requests(FB_AppRequestState.Pending);
    }

    void on_receive()
    {
        List<FB_AppRequest> requests = pending();
        if (requests.Count == 0) return;

        CUser owner = CSingleton<CUserManager>.Instance.owner;
        int prev_gold = owner.gold;
        foreach (FB_AppRequest request in requests)
        {
            owner.update_gold(request.Data == "INVITE" ? 5000 : 200);
            request.Delete();
        }
        CSingleton<CSaveFileManager>.Instance.save(owner.ToString());
        CSingletonMonobehaviour<CSoundManager>.Instance.play("FX_UI_SHOP_GET_COIN");

        refresh();
        CMainTop top = FindObjectOfType<CMainTop>();
        if (top != null) top.count_coin(prev_gold, owner.gold, 1f);
        CMainList list = FindObjectOfType<CMainList>();
        if (list != null) list.refresh();
    }

    void on_close()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.POPUP_POST_BOX);
    }

    void on_backbutton()
    {
        on_close();
    }
}
