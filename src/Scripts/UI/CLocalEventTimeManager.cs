using System;
using System.Globalization;

// The local event (device time): from start_date_time to end_date_time the games' coins are
// doubled. Inspector values such as "2024-12-24 00:00:00"; empty, there is no event.
public class CLocalEventTimeManager : CSingletonMonobehaviour<CLocalEventTimeManager>
{
    public string start_date_time = "";
    public string end_date_time = "";

    public bool is_event_time()
    {
        DateTime start, end, now = DateTime.Now;
        return parse(start_date_time, out start) && parse(end_date_time, out end) && start <= now && now < end;
    }

    // The time left to the end as a time of day (shown "HH:mm:ss"); zero out of the event.
    public DateTime get_remain_end_date_time()
    {
        DateTime end;
        long left = is_event_time() && parse(end_date_time, out end) ? (end - DateTime.Now).Ticks : 0;
        return new DateTime(Math.Max(0L, left));
    }

    static bool parse(string text, out DateTime time)
    {
        return DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out time);
    }
}
