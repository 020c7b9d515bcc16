using System.Collections.Generic;
using UnityEngine;

// Today's missions, each on a slot (slot01, slot02, ...): its title, condition, progress and reward;
// a completed mission's reward is taken once with its get button.
public class CPopupDaily : MonoBehaviour
{
    readonly Dictionary<GameObject, int> get_buttons = new Dictionary<GameObject, int>();

    void Awake()
    {
        CUIManager.add_button_event(transform.FindChild("button_close").gameObject, gameObject, "on_close");
    }

    public void refresh()
    {
        CLocalEventDailyMissionManager manager = CSingletonMonobehaviour<CLocalEventDailyMissionManager>.Instance;
        int i = 0;
        foreach (RefEventDaily mission in CSingletonMonobehaviour<CTableManager>.Instance.event_daily.Values)
        {
            Transform slot = transform.FindChild(string.Format("slot{0:00}", ++i));
            int progress = manager.get_progress(mission);
            bool complete = manager.daily_mission_data.complete_list.Contains(mission.idx);
            bool rewarded = manager.daily_mission_data.rewarded_list.Contains(mission.idx);

            slot.FindChild("title").GetComponent<UILabel>().text = Localization.Get(mission.title);
            slot.FindChild("desc").GetComponent<UILabel>().text = string.Format(Localization.Get(mission.desc), mission.condition);
            slot.FindChild("progress").GetComponent<UILabel>().text = string.Format("{0}/{1}", progress, mission.condition);
            slot.FindChild("gauge").GetComponent<UISlider>().value = (float)progress / mission.condition;
            slot.FindChild("reward").GetComponent<UILabel>().text = mission.reward.ToString("N0");
            slot.FindChild("coin").gameObject.SetActive(mission.reward_type == RefEventDaily.REWARD_TYPE.COIN);
            slot.FindChild("rune").gameObject.SetActive(mission.reward_type == RefEventDaily.REWARD_TYPE.RUNE);
            slot.FindChild("done").gameObject.SetActive(rewarded);

            GameObject button = slot.FindChild("button_get").gameObject;
            if (!get_buttons.ContainsKey(button)) CUIManager.add_button_event(button, gameObject, "on_get");
            get_buttons[button] = mission.idx;
            button.SetActive(complete);
        }
    }

    public static void show()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.POPUP_DAILY);
        CSingletonMonobehaviour<CUIManager>.Instance.get_component<CPopupDaily>().refresh();
    }

    void on_get(GameObject button)
    {
        int prev_gold = CSingleton<CUserManager>.Instance.owner.gold;
        if (!CSingletonMonobehaviour<CLocalEventDailyMissionManager>.Instance.take_reward(get_buttons[button])) return;

        CSingletonMonobehaviour<CSoundManager>.Instance.play("FX_UI_SHOP_GET_COIN");
        refresh();

        CMainTop top = FindObjectOfType<CMainTop>();
        if (top != null) top.count_coin(prev_gold, CSingleton<CUserManager>.Instance.owner.gold, 1f);
        CSingletonMonobehaviour<CGameManager>.Instance.check_mission_completed();
    }

    void on_close()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.POPUP_DAILY);
    }

    void on_backbutton()
    {
        on_close();
    }
}
