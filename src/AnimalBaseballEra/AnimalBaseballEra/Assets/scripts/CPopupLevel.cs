using UnityEngine;

// The level-up popup: the new level and the coins and runes it gave.
public class CPopupLevel : MonoBehaviour
{
    UILabel level;
    UILabel coin;
    UILabel rune;

    void Awake()
    {
        level = transform.FindChild("lv").GetComponent<UILabel>();
        coin = transform.FindChild("coin").GetComponent<UILabel>();
        rune = transform.FindChild("rune").GetComponent<UILabel>();

        CUIManager.add_button_event(transform.FindChild("button_ok").gameObject, gameObject, "on_ok");
        CUIManager.add_button_event(transform.FindChild("button_share").gameObject, gameObject, "on_share");
    }

    public void refresh()
    {
        RefLevel ref_level = RefLevel.get_level(CSingleton<CUserManager>.Instance.owner.exp);

        level.text = ref_level.level.ToString();
        coin.text = string.Format("+{0:N0}", ref_level.coin);
        rune.text = string.Format("+{0:N0}", ref_level.rune_small + ref_level.rune_big);
    }

    public static void show()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.POPUP_LEVEL);
        CSingletonMonobehaviour<CUIManager>.Instance.get_component<CPopupLevel>().refresh();
        CSingletonMonobehaviour<CSoundManager>.Instance.play("FX_HIT_NEWRECORD");
    }

    void on_ok()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.POPUP_LEVEL);
    }

    void on_share()
    {
        CSingletonMonobehaviour<CGameManager>.Instance.on_share(SHARE_TYPE.LEVEL_UP, CHARACTER_ANCHOR.CENTER);
    }

    void on_backbutton()
    {
        on_ok();
    }
}
