using System;
using System.Collections;

// Builds the requests of the game's server API: each names its API, carries the player's token and
// turns the answer's data into what the caller's callback takes.
public static class CHKRequestMaker
{
    private static string hk_token { get { return CSingletonMonobehaviour<CApiUser>.Instance.hk_token; } }

    // Signs the device in (signing it up the first time); the answer has the player's token, nickname,
    // state, flag, rank in the mode and the best nation.
    public static CApiRequest login(string device_id, byte platform, SERVER_GAME_MODE mode, Action<Hashtable> on_answer)
    {
        var param = new Hashtable { { "device_id", device_id }, { "platform", platform }, { "mode", (int)mode } };
        return new CApiRequest("user/login", param, (data) => on_answer(data as Hashtable));
    }

    // Saves the player's nation flag; the answer has flag_number and best_flag_number.
    public static CApiRequest set_flag(int flag_number, Action<Hashtable> on_answer)
    {
        var param = new Hashtable { { "hk_token", hk_token }, { "flag_number", flag_number } };
        return new CApiRequest("user/flag", param, (data) => on_answer(data as Hashtable));
    }

    // Saves a networked game's result; the server adds the place's win points to the player's score and
    // answers them, with the player's new rank.
    public static CApiRequest save_multiplay_score(RequestParam_MultiplayResult result, Action<int> on_answer)
    {
        var param = new Hashtable { { "hk_token", hk_token }, { "mode", (int)result.mode }, { "homerun_count", result.homerun_count }, { "rank", result.rank } };
        return new CApiRequest("multiplay/score", param, (data) =>
        {
            var answer = data as Hashtable;
            CSingletonMonobehaviour<CApiUser>.Instance.update_profile(answer);
            on_answer(Convert.ToInt32(answer["win_point"]));
        });
    }

    // The best players of the mode: rows of flag_number, rank, nickname, score, platform.
    public static CApiRequest get_topuser_rankings(int count, SERVER_GAME_MODE mode, Action<ArrayList> on_answer)
    {
        var param = new Hashtable { { "count", count }, { "mode", (int)mode } };
        return new CApiRequest("ranking/topuser", param, (data) => on_answer(data as ArrayList));
    }

    // The player and those ranked beside: rows as above and "me" (1 on the player's own row).
    public static CApiRequest get_user_rankings(SERVER_GAME_MODE mode, Action<ArrayList> on_answer)
    {
        var param = new Hashtable { { "hk_token", hk_token }, { "mode", (int)mode } };
        return new CApiRequest("ranking/user", param, (data) => on_answer(data as ArrayList));
    }

    // The best nations: rows of flag_number, rank, score.
    public static CApiRequest get_topflag_rankings(int count, Action<ArrayList> on_answer)
    {
        var param = new Hashtable { { "count", count } };
        return new CApiRequest("ranking/topflag", param, (data) => on_answer(data as ArrayList));
    }

    // The player's nation and those ranked beside: rows as above and "me".
    public static CApiRequest get_userflag_rankings(Action<ArrayList> on_answer)
    {
        var param = new Hashtable { { "hk_token", hk_token } };
        return new CApiRequest("ranking/userflag", param, (data) => on_answer(data as ArrayList));
    }
}
