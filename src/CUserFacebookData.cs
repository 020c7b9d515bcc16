using System.Collections.Generic;

// The user's Facebook bookkeeping: friends already invited, and when each friend may next get a gift.
public class CUserFacebookData
{
    List<string> invite_user_ids = new List<string>();
    Dictionary<string, long> item_send_time = new Dictionary<string, long>();

    public List<string> Invite_user_ids() { return invite_user_ids; }

    public Dictionary<string, long> Item_send_time() { return item_send_time; }

    public void add_invite_user(string user_id)
    {
        if (!invite_user_ids.Contains(user_id)) invite_user_ids.Add(user_id);
    }

    public long get_send_time(string user_id)
    {
        return item_send_time.ContainsKey(user_id) ? item_send_time[user_id] : 0;
    }

    public void set_send_time(string user_id, long ticks)
    {
        item_send_time[user_id] = ticks;
    }

    public void clear()
    {
        invite_user_ids.Clear();
        item_send_time.Clear();
    }
}
