/*
 * Renders one friend in the invite picker, with picture, name and a check mark, and makes the
 * whole row a button. Selection lives in CPopupInvite's invite_users_token collection, keyed by
 * user id, and not in the row. This lets rows be refreshed or reused without losing choices.
 */
using UnityEngine;

public class CFacebookInviteSlot : MonoBehaviour
{
    FB_UserInfo fb_userinfo;

    UITexture picture;
    UILabel name;
    UISprite check;

    void Awake()
    {
        picture = this.transform.FindChild("picture").GetComponent<UITexture>();
        name = this.transform.FindChild("name").GetComponent<UILabel>();
        check = this.transform.FindChild("check").GetComponent<UISprite>();

        CUIManager.add_button_event(this.gameObject, this.gameObject, "on_select");
    }

    /// <summary>
    /// Loads the picture from the friend's PictureUrl and sets the check from the popup's
    /// collection, so it agrees with earlier selections.
    /// </summary>
    public void refresh(FB_UserInfo info)
    {
        fb_userinfo = info;

        picture.mainTexture = null;
        fb_userinfo.OnProfileImageLoaded += OnProfileImageLoadedComplete;
        fb_userinfo.LoadProfileImage(FB_ProfileImageSize.square, info.PictureUrl);

        name.text = info.Name;

        refresh_check(CSingletonMonobehaviour<CUIManager>.Instance.get_component<CPopupInvite>().invite_users_token.Contains(info.Id));
    }

    /// <summary>
    /// Toggles the friend's id in the popup's collection, removing it if present and adding it
    /// otherwise. The check mark is then redrawn from the collection itself.
    /// </summary>
    void on_select()
    {
        if (CSingletonMonobehaviour<CUIManager>.Instance.get_component<CPopupInvite>().invite_users_token.Contains(fb_userinfo.Id))
        {
            CSingletonMonobehaviour<CUIManager>.Instance.get_component<CPopupInvite>().invite_users_token.Remove(fb_userinfo.Id);
        }
        else
        {
            CSingletonMonobehaviour<CUIManager>.Instance.get_component<CPopupInvite>().invite_users_token.Add(fb_userinfo.Id);
        }

        refresh_check(CSingletonMonobehaviour<CUIManager>.Instance.get_component<CPopupInvite>().invite_users_token.Contains(fb_userinfo.Id));
    }

    void refresh_check(bool is_check)
    {
        check.gameObject.SetActive(is_check);
    }

    /// <summary>
    /// Ignores images for a user other than the one currently shown, and always detaches the
    /// handler.
    /// </summary>
    void OnProfileImageLoadedComplete(FB_UserInfo user)
    {
        if (user == fb_userinfo) picture.mainTexture = user.GetProfileImage(FB_ProfileImageSize.square);
        user.OnProfileImageLoaded -= OnProfileImageLoadedComplete;
    }
}
