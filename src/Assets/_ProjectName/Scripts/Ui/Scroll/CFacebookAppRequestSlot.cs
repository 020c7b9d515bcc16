/*
 * Fills one row of the incoming Facebook app-request list with the sender's name and picture and a
 * reward amount. The amount is 200 for "GIFT" requests and 5000 for "INVITE" requests. The public
 * fb_apprequest field must be assigned before refresh is called. The sender's picture is found
 * through SPFacebook's appScores by the sender id and applied when its load event fires.
 */
using UnityEngine;

public class CFacebookAppRequestSlot : MonoBehaviour
{
    public FB_AppRequest fb_apprequest;
    FB_Score fb_userinfo;

    UITexture picture;
    UILabel name;

    UILabel no;
    GameObject object_type_gift;
    GameObject object_type_invite;

    void Awake()
    {
        picture = this.transform.FindChild("picture").GetComponent<UITexture>();
        name = this.transform.FindChild("name").GetComponent<UILabel>();

        no = this.transform.FindChild("no").GetComponent<UILabel>();
        object_type_gift = this.transform.FindChild("gift").gameObject;
        object_type_invite = this.transform.FindChild("iinvite").gameObject;

        object_type_gift.SetActive(false);
        object_type_invite.SetActive(false);
    }

    public void refresh()
    {
        // A deleted request returns early, so the row keeps whatever it showed before.
        if (fb_apprequest.State == FB_AppRequestState.Deleted) return;

        // The old picture is cleared first, so a reused row never shows the previous sender's face
        // while the new image loads.
        picture.mainTexture = null;

        if (SA_Singleton<SPFacebook>.Instance.appScores.ContainsKey(fb_apprequest.FromId))
        {
            fb_userinfo = SA_Singleton<SPFacebook>.Instance.appScores[fb_apprequest.FromId];
        }

        if (fb_userinfo != null)
        {
            fb_userinfo.OnProfileImageLoaded += OnProfileImageLoadedComplete;
            fb_userinfo.LoadProfileImage(FB_ProfileImageSize.square);
        }

        name.text = fb_apprequest.FromName;

        object_type_gift.SetActive(false);
        object_type_invite.SetActive(false);

        // Data other than "GIFT" or "INVITE" leaves both markers hidden and the "no" label
        // unchanged.
        if (fb_apprequest.Data == "GIFT")
        {
            var reward = 200;
            no.text = reward.ToString("N0");
            object_type_gift.SetActive(true);
        }
        else if (fb_apprequest.Data == "INVITE")
        {
            var reward = 5000;
            no.text = reward.ToString("N0");
            object_type_invite.SetActive(true);
        }
    }

    /// <summary>
    /// The texture is applied only if the loaded user is still this row's sender, which guards
    /// against a row reused before the load finished. The handler always unsubscribes.
    /// </summary>
    void OnProfileImageLoadedComplete(FB_Score user)
    {
        if (user == fb_userinfo) picture.mainTexture = user.GetProfileImage(FB_ProfileImageSize.square);
        user.OnProfileImageLoaded -= OnProfileImageLoadedComplete;
    }
}
