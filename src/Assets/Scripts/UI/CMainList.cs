/*
 * Fills the lobby's friend area: when Facebook is logged in it shows a score board whose scroll
 * list reuses a few slot objects through NGUI's UIWrapContent, otherwise it shows an offline card
 * with the mounted character's name and the best score. refresh clears old slots and asks the
 * Facebook manager to load scores, and instance_scroll_list builds the slots. Each slot's data is
 * read from the Facebook manager's score_list by set_item_data whenever the wrap content moves a
 * slot.
 */
using UnityEngine;
using System.Collections.Generic;

public class CMainList : MonoBehaviour
{

    GameObject facebook;
    UILabel offline_user_name;
    UILabel offline_user_score;

    UIGrid root;
    GameObject original_slot;
    /// <summary>
    /// Slots created by instance_scroll_list, kept so refresh can destroy them.
    /// </summary>
    List<GameObject> slot_objects;

    /// <summary>
    /// At most six slot objects are created; longer score lists reuse them while scrolling.
    /// </summary>
    readonly byte limit_scroll_length = 6;

    GameObject facebook_board;

    UILabel title;
    UISprite button_invite;
    UISprite back_list;
    UIScrollView scroll_view;
    UIWrapContent wrap_content;

    private void Awake()
    {
        facebook = transform.FindChild("facebook").gameObject;
        offline_user_name = facebook.transform.FindChild("mine").FindChild("name").GetComponent<UILabel>();
        offline_user_score = facebook.transform.FindChild("mine").FindChild("score").GetComponent<UILabel>();

        facebook_board = transform.FindChild("facebook_board").gameObject;
        title = facebook_board.transform.FindChild("title").GetComponent<UILabel>();
        button_invite = facebook_board.transform.FindChild("button_invite").GetComponent<UISprite>();
        back_list = facebook_board.transform.FindChild("back_list").GetComponent<UISprite>();
        scroll_view = facebook_board.transform.FindChild("Scroll view").GetComponent<UIScrollView>();
        root = scroll_view.transform.FindChild("UIGrid").GetComponent<UIGrid>();
        // The wrap content is added at runtime and spaced by the grid's cell height.
        wrap_content = root.gameObject.AddComponent<UIWrapContent>();
        wrap_content.itemSize = (int)root.cellHeight;

        original_slot = root.transform.FindChild("slot").gameObject;

        CUIManager.add_button_event(button_invite.gameObject, this.gameObject, "on_invite");
        CUIManager.add_button_event(facebook.transform.FindChild("login").FindChild("button").gameObject, this.gameObject, "on_login");
        facebook.transform.FindChild("button_invite").gameObject.SetActive(false);

        slot_objects = new List<GameObject>();

        // The template slot is hidden and moved out of the grid so the grid and wrap content do
        // not treat it as a list item.
        original_slot.SetActive(false);
        original_slot.transform.parent = scroll_view.transform;

        // The wrap content calls set_item_data each time it assigns a slot to a new list position.
        wrap_content.onInitializeItem = set_item_data;
    }

    /// <summary>
    /// The wrap range runs from 0 down to -(Count-1), so the absolute value gives the score index:
    /// real_index -7 reads score_list[7].
    /// </summary>
    private void set_item_data(GameObject go, int wrap_index, int real_index)
    {
        int index = Mathf.Abs(real_index);

        go.GetComponent<CFacebookScoreSlot>().refresh(CSingletonMonobehaviour<CFacebookManager>.Instance.score_list[index]);
    }

    /// <summary>
    /// Does nothing while the object is inactive; the range uses score.Count, but slot data comes
    /// from the Facebook manager's score_list, so both must hold the same entries.
    /// </summary>
    public void instance_scroll_list(List<FB_Score> score)
    {
        if (!this.gameObject.activeSelf)
        {
            return;
        }

        

        //	스크롤 리스트 슬롯 생성
        int length = (score.Count < limit_scroll_length ? score.Count : limit_scroll_length);

        for (int i = 0; i < length; ++i)
        {
            CFacebookScoreSlot cell = Instantiate(original_slot).AddComponent<CFacebookScoreSlot>();

            cell.transform.parent = root.transform;
            // Slots are placed downward, one cell height apart, starting at 0.
            cell.transform.localPosition = new Vector3(0f, (-i) * wrap_content.itemSize);
            cell.transform.localEulerAngles = Vector3.zero;
            cell.transform.localScale = Vector3.one;

            cell.gameObject.SetActive(true);

            slot_objects.Add(cell.gameObject);
        }

        root.Reposition();
        // With 10 scores the index range is -9 to 0, one step per entry.
        wrap_content.minIndex = -(score.Count - 1);
        wrap_content.maxIndex = 0;
        wrap_content.SortBasedOnScrollMovement();
    }

    public void refresh()
    {
        if (CSingletonMonobehaviour<CFacebookManager>.Instance.is_logged_in())
        {
            facebook.SetActive(false);

            facebook_board.SetActive(true);
            title.gameObject.SetActive(true);
            button_invite.gameObject.SetActive(true);
            scroll_view.gameObject.SetActive(true);
            back_list.gameObject.SetActive(true);
            

            foreach (GameObject s in slot_objects)
            {
                // Destroy only takes effect at the end of the frame, so slots are moved out of the
                // grid first to keep the sort below from seeing them.
                s.transform.parent = scroll_view.transform;
                Destroy(s);
            }
            slot_objects.Clear();

            //  스크롤바 조작시 리스트 처리
            wrap_content.SortBasedOnScrollMovement();

            // Score and request loading start after the old slots are gone.
            CSingletonMonobehaviour<CFacebookManager>.Instance.load_app_scores();
            CSingletonMonobehaviour<CFacebookManager>.Instance.retrive_app_requests();
        }
        else
        {
            facebook.SetActive(true);
            facebook_board.SetActive(false);
            title.gameObject.SetActive(false);
            button_invite.gameObject.SetActive(false);
            scroll_view.gameObject.SetActive(false);
            back_list.gameObject.SetActive(false);

            

            // The offline card shows the mounted character's table name and the best score in "N0"
            // form, so 12345 reads "12,345" under a culture that groups digits with commas.
            int idx = CSingleton<CUserManager>.Instance.owner.item_manager.mount_items[ITEM_TYPE.CHARACTER];
            int best = CSingleton<CUserManager>.Instance.owner.best_score;

            offline_user_name.text = CSingletonMonobehaviour<CTableManager>.Instance.items[idx].name;
            offline_user_score.text = best.ToString("N0");
        }
    }

    private void on_invite()
    {
        CPopupInvite.show();
    }

    private void on_login()
    {
        CSingletonMonobehaviour<CFacebookManager>.Instance.login();
    }
}
