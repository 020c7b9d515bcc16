/*
 * Draws one entry of the Facebook score ranking. The rank is the entry's position in
 * CFacebookManager's score_list plus one, so the third entry shows "3". The player's own row gets
 * a "mine" panel with a post button. Other players get a "user" panel with a gift button that
 * sends a "GIFT" request to that one user id.
 */
using UnityEngine;

public class CFacebookScoreSlot : MonoBehaviour
{
    FB_Score fb_score;

    UILabel rank;

    UITexture picture;
    UILabel name;
    UILabel score;

    Transform mine;
    Transform user;

    void Awake()
    {
        rank = this.transform.FindChild("rank").GetComponent<UILabel>();

        picture = this.transform.FindChild("picture").GetComponent<UITexture>();
        name = this.transform.FindChild("name").GetComponent<UILabel>();
        score = this.transform.FindChild("score").GetComponent<UILabel>();

        mine = this.transform.FindChild("mine");
        user = this.transform.FindChild("user");

        // Both panels start hidden. refresh decides which one to show.
        mine.gameObject.SetActive(false);
        user.gameObject.SetActive(false);
    }

    public void refresh(FB_Score info)
    {
        fb_score = info;

        rank.text = (CSingletonMonobehaviour<CFacebookManager>.Instance.score_list.IndexOf(fb_score) + 1).ToString();

        picture.mainTexture = null;
        fb_score.OnProfileImageLoaded += OnProfileImageLoadedComplete;
        fb_score.LoadProfileImage(FB_ProfileImageSize.square);

        name.text = fb_score.UserName;
        score.text = fb_score.value.ToString("N0");

        // Panels and buttons are hidden again on each refresh, so a reused slot never keeps the
        // previous entry's state.
        mine.gameObject.SetActive(false);
        user.gameObject.SetActive(false);

        mine.FindChild("button_post").gameObject.SetActive(false);
        user.FindChild("button_gift").gameObject.SetActive(false);

        if (CSingletonMonobehaviour<CFacebookManager>.Instance.is_mine(fb_score.UserId))
        {
            mine.gameObject.SetActive(true);

            CUIManager.add_button_event(mine.FindChild("button_post").gameObject, this.gameObject, "on_post");

            // The post button appears only when the app-request cache holds at least one sent item
            // or app invite.
            if (0 < CSingletonMonobehaviour<CFacebookAppRequestCache>.Instance.send_items.Count || 0 < CSingletonMonobehaviour<CFacebookAppRequestCache>.Instance.invite_this_app.Count)
            {
                mine.FindChild("button_post").gameObject.SetActive(true);
            }
                
        }
        else
        {
            user.gameObject.SetActive(true);

            CUIManager.add_button_event(this.transform.FindChild("user").FindChild("button_gift").gameObject, this.gameObject, "on_gift");

            // The stored send time is compared with DateTime.Now.Ticks, so it is a tick count. The
            // gift button appears only once that moment has passed.
            if ( CSingleton<CUserManager>.Instance.owner.facebook_data.get_send_time(fb_score.UserId) < System.DateTime.Now.Ticks)
            {
                user.FindChild("button_gift").gameObject.SetActive(true);
            }
        }
    }

    void on_post()
    {
        CPopupPostBox.show();


    }

    void on_gift()
    {
        // send_item takes an array of recipients. Here it is built with the single user of this
        // row.
        string[] target = new string[1];

        target[0] = fb_score.UserId;

        CSingletonMonobehaviour<CFacebookManager>.Instance.send_item(target, "GIFT");
    }

    /// <summary>
    /// Applies the image only if it belongs to this row's current score entry, then unsubscribes
    /// from that entry's load event.
    /// </summary>
    void OnProfileImageLoadedComplete(FB_Score user)
    {
        if (user == fb_score) picture.mainTexture = user.GetProfileImage(FB_ProfileImageSize.square);
        user.OnProfileImageLoaded -= OnProfileImageLoadedComplete;


    }
}
