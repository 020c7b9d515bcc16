using UnityEngine;

// The new records of a finished game, one to three, before the result screen.
public abstract class CPopupResult : MonoBehaviour
{
    protected abstract UI_STATE state { get; }
    protected abstract SHARE_TYPE share_type { get; }

    void Awake()
    {
        CUIManager.add_button_event(transform.FindChild("button_ok").gameObject, gameObject, "on_ok");
        CUIManager.add_button_event(transform.FindChild("button_share").gameObject, gameObject, "on_share");
    }

    protected void refresh_slots(params ResultData[] data)
    {
        for (int i = 0; i < data.Length; i++)
        {
            string n = (i + 1).ToString("00");
            new ResultSlot(transform.FindChild("img" + n).GetComponent<UISprite>(), transform.FindChild("title" + n).GetComponent<UILabel>(), transform.FindChild("score" + n).GetComponent<UILabel>())
                .refresh(data[i].get_img_name(), data[i].get_title(), data[i].get_value());
        }
    }

    void on_ok()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.hide(state);
        CSingletonMonobehaviour<CPlayManager>.Instance.show_result();
    }

    void on_share()
    {
        CSingletonMonobehaviour<CGameManager>.Instance.on_share(share_type, CHARACTER_ANCHOR.CENTER);
    }

    void on_backbutton()
    {
        on_ok();
    }
}
