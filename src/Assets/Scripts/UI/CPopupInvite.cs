using System.Collections.Generic;
using UnityEngine;

// Facebook friends not invited yet: the checked ones (invite_users_token) get an invitation (an app
// request) with invite.
public class CPopupInvite : MonoBehaviour
{
    public List<string> invite_users_token = new List<string>();

    UIGrid grid;

    void Awake()
    {
        grid = transform.FindChild("Scroll View").FindChild("UIGrid").GetComponent<UIGrid>();
        GameObject original_slot = grid.transform.FindChild("slot").gameObject;
        CSingletonMonobehaviour<CMultipleUIObjectManager>.Instance.make_objectpool(UI_STATE.POPUP_INVITE, original_slot, 5);
        original_slot.SetActive(false);

        CUIManager.add_button_event(transform.FindChild("button_invite").gameObject, gameObject, "on_invite");
        CUIManager.add_button_event(transform.FindChild("button_close").gameObject, gameObject, "on_close");

        SPFacebook.OnFriendsDataRequestCompleteAction += on_friends_loaded;
    }

    void OnDestroy()
    {
        SPFacebook.OnFriendsDataRequestCompleteAction -= on_friends_loaded;
    }

    // The friends come on load.
    public void refresh()
    {
        invite_users_token.Clear();
        CSingletonMonobehaviour<CMultipleUIObjectManager>.Instance.restore_all_to_pool(UI_STATE.POPUP_INVITE);

        SA_Singleton<SPFacebook>.Instance.LoadFrendsInfo(100);
    }

    public static void show()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.POPUP_INVITE);
        CSingletonMonobehaviour<CUIManager>.Instance.get_component<CPopupInvite>().refresh();
    }

    void on_friends_loaded(FB_Result result)
    {
        if (!gameObject.activeSelf || !result.IsSucceeded) return;

        List<string> invited = CSingleton<CUserManager>.Instance.owner.facebook_data.Invite_user_ids();
        foreach (FB_UserInfo friend in SA_Singleton<SPFacebook>.Instance.friendsList)
        {
            if (invited.Contains(friend.Id)) continue;

            GameObject go = CSingletonMonobehaviour<CMultipleUIObjectManager>.Instance.pop(UI_STATE.POPUP_INVITE);
            go.SetActive(true);
            go.GetComponent<CFacebookInviteSlot>().refresh(friend);
        }
        grid.Reposition();
    }

    void on_invite()
    {
        if (invite_users_token.Count == 0) return;

        CSingletonMonobehaviour<CFacebookManager>.Instance.send_item(invite_users_token.ToArray(), "INVITE");
        on_close();
    }

    void on_close()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.POPUP_INVITE);
    }

    void on_backbutton()
    {
        on_close();
    }
}
