/*
 * Shows a win popup comparing the player with the entry passed on SPFacebook's
 * applicationScoreList, then posts a Graph API notification to that user. refresh reads
 * CFacebookManager's rank and fills both slots from it. It then resets rank and prev_rank to 0 and
 * sends the POST, whose callback ignores the result.
 */
using UnityEngine;

public class CPopupYouWin : MonoBehaviour
{
    public class Slot
    {
        public UILabel rank;
        public UITexture picture;
        public UILabel name;
        public UILabel score;

        public Slot(Transform root)
        {
            rank = root.FindChild("rank").GetComponent<UILabel>();
            picture = root.FindChild("picture").GetComponent<UITexture>();
            name = root.FindChild("name").GetComponent<UILabel>();
            score = root.FindChild("score").GetComponent<UILabel>();
        }
    }

    Slot other;
    Slot mine;

    private void Awake()
    {
        CUIManager.add_button_event(transform.FindChild("button_ok").gameObject, gameObject, "on_ok");

        other = new Slot(transform.FindChild("slot01"));
        mine = new Slot(transform.FindChild("slot02"));
    }

    public void refresh()
    {
        int my_rank = CSingletonMonobehaviour<CFacebookManager>.Instance.rank;
        // The list is read at index my_rank, and that entry is shown one place below the player.
        // With my_rank 0, the other slot shows rank 2 and the player's slot shows rank 1.
        FB_Score fb_score = SA_Singleton<SPFacebook>.Instance.applicationScoreList[my_rank];

        other.rank.text = (my_rank + 2).ToString();
        other.picture.mainTexture = fb_score.GetProfileImage(FB_ProfileImageSize.square);
        other.name.text = fb_score.UserName;
        other.score.text = CSingletonMonobehaviour<CFacebookManager>.Instance.get_score_by_user_id(fb_score.UserId).ToString("N0");

        mine.rank.text = (my_rank + 1).ToString();
        mine.picture.mainTexture = CSingletonMonobehaviour<CFacebookManager>.Instance.get_user_info().GetProfileImage(FB_ProfileImageSize.square);
        mine.name.text = CSingletonMonobehaviour<CFacebookManager>.Instance.get_user_info().Name;
        mine.score.text = CSingletonMonobehaviour<CFacebookManager>.Instance.get_score_by_user_id(CSingletonMonobehaviour<CFacebookManager>.Instance.get_user_id()).ToString("N0");

        CSingletonMonobehaviour<CFacebookManager>.Instance.rank = 0;
        CSingletonMonobehaviour<CFacebookManager>.Instance.prev_rank = 0;

        // The notification goes to the passed user's id. Its template names the player through the
        // @[id] tag with the player's own id.
        SA_Singleton<SPFacebook>.Instance.FB.API(string.Format("/{0}/notifications?template=@[{1}] just passed your high score", fb_score.UserId, CSingletonMonobehaviour<CFacebookManager>.Instance.get_user_id()), FB_HttpMethod.POST, callback_you_win);
    }

    public static void show()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.POPUP_YOUWIN);
        CSingletonMonobehaviour<CUIManager>.Instance.get_component<CPopupYouWin>().refresh();
    }

    void on_ok()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.POPUP_YOUWIN);
    }

    void on_backbutton()
    {
        on_ok();
    }

    private void callback_you_win(FB_Result result)
    {
    }
}
