using UnityEngine;

// The daily missions (RefEventDaily): after each game check_mission_list marks the missions whose
// counter has reached the condition; a completed mission's reward (coins or runes) is taken once.
public class CLocalEventDailyMissionManager : CSingletonMonobehaviour<CLocalEventDailyMissionManager>
{
    CDailyMissionData data;

    // today's data (a new day starts it over)
    public CDailyMissionData daily_mission_data
    {
        get
        {
            if (data == null) data = CDailyMissionData.load();
            else data.check_day();
            return data;
        }
    }

    // whether a mission is completed and its reward waits since the last game
    public bool current_mission_clear { get; private set; }

    public int get_progress(RefEventDaily mission)
    {
        return Mathf.Min(daily_mission_data.get_count(mission.idx), mission.condition);
    }

    public void check_mission_list()
    {
        CDailyMissionData today = daily_mission_data;
        current_mission_clear = false;

        foreach (RefEventDaily mission in CSingletonMonobehaviour<CTableManager>.Instance.event_daily.Values)
        {
            if (today.is_done(mission.idx) || today.get_count(mission.idx) < mission.condition) continue;

            today.complete_list.Add(mission.idx);
            current_mission_clear = true;
        }
        today.save();
    }

    // Gives a completed mission's reward, once; false when there is none to take.
    public bool take_reward(int mission_idx)
    {
        CDailyMissionData today = daily_mission_data;
        if (!today.complete_list.Contains(mission_idx)) return false;

        RefEventDaily mission = CSingletonMonobehaviour<CTableManager>.Instance.event_daily[mission_idx];
        CUser owner = CSingleton<CUserManager>.Instance.owner;
        if (mission.reward_type == RefEventDaily.REWARD_TYPE.RUNE) owner.update_rune(mission.reward);
        else owner.update_gold(mission.reward);

        today.complete_list.Remove(mission_idx);
        today.rewarded_list.Add(mission_idx);
        today.save();
        CSingleton<CSaveFileManager>.Instance.save(owner.ToString());

        if (today.complete_list.Count == 0) current_mission_clear = false;
        return true;
    }
}
