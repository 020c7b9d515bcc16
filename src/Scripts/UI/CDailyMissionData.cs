using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Today's daily missions: the counters the games fill, the missions completed whose reward waits
// (complete_list) and those rewarded. Kept in PlayerPrefs; a new day starts them over.
public class CDailyMissionData
{
    const string KEY = "daily_mission";

    // mission idx N of event_daily counts with counts[N - 1]
    readonly int[] counts = new int[5];

    public string day { get; private set; }
    public List<int> complete_list { get; private set; }
    public List<int> rewarded_list { get; private set; }

    public CDailyMissionData()
    {
        complete_list = new List<int>();
        rewarded_list = new List<int>();
    }

    // the last game's home runs in each mode, today's totals
    public int Classic_mode_homerun { get { return counts[0]; } set { counts[0] = value; } }
    public int One_out_mode_homerun { get { return counts[1]; } set { counts[1] = value; } }
    public int Speed_mode_homerun { get { return counts[2]; } set { counts[2] = value; } }
    public int Total_homerun { get { return counts[3]; } set { counts[3] = value; } }
    public int Total_perfect { get { return counts[4]; } set { counts[4] = value; } }

    public int get_count(int mission_idx)
    {
        return 0 < mission_idx && mission_idx <= counts.Length ? counts[mission_idx - 1] : 0;
    }

    public bool is_done(int mission_idx)
    {
        return complete_list.Contains(mission_idx) || rewarded_list.Contains(mission_idx);
    }

    // Starts the missions over when the day has changed.
    public void check_day()
    {
        string today = DateTime.Now.ToString("yyyyMMdd");
        if (day == today) return;

        day = today;
        Array.Clear(counts, 0, counts.Length);
        complete_list.Clear();
        rewarded_list.Clear();
        save();
    }

    // "day|counts|complete|rewarded", the lists comma separated
    public void save()
    {
        PlayerPrefs.SetString(KEY, string.Join("|", day, join(counts), join(complete_list), join(rewarded_list)));
        PlayerPrefs.Save();
    }

    public static CDailyMissionData load()
    {
        CDailyMissionData data = new CDailyMissionData();
        string[] parts = PlayerPrefs.GetString(KEY).Split('|');
        if (parts.Length == 4)
        {
            data.day = parts[0];
            int[] saved = split(parts[1]);
            Array.Copy(saved, data.counts, Math.Min(saved.Length, data.counts.Length));
            data.complete_list.AddRange(split(parts[2]));
            data.rewarded_list.AddRange(split(parts[3]));
        }
        data.check_day();
        return data;
    }

    static string join(IEnumerable<int> values)
    {
        return string.Join(",", values);
    }

    static int[] split(string text)
    {
        return text.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
    }
}
