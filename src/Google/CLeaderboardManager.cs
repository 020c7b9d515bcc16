using UnityEngine;

// The Google Play leaderboards: sign-in, the board screen, and scores by LEADERBOARD_TYPE, each
// type on the board RefLeaderboard names.
public class CLeaderboardManager : CSingletonMonobehaviour<CLeaderboardManager>
{
    public bool is_signed_in()
    {
        return SA_Singleton<GooglePlayConnection>.Instance.IsConnected;
    }

    public void sign_in()
    {
        SA_Singleton<GooglePlayConnection>.Instance.Connect();
    }

    public void show()
    {
        SA_Singleton<GooglePlayManager>.Instance.ShowLeaderBoardsUI();
    }

    public static void sumbit_score(LEADERBOARD_TYPE type, int score)
    {
        string id = get_leaderboard_id(type);
        if (id != null) SA_Singleton<GooglePlayManager>.Instance.SubmitScoreById(id, score);
    }

    // The board comes to GooglePlayManager.ActionScoresListLoaded.
    public static void load_score(LEADERBOARD_TYPE type)
    {
        string id = get_leaderboard_id(type);
        if (id != null) SA_Singleton<GooglePlayManager>.Instance.LoadPlayerCenteredScores(id, GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL, 10);
    }

    public static string get_leaderboard_id(LEADERBOARD_TYPE type)
    {
        foreach (RefLeaderboard row in CSingletonMonobehaviour<CTableManager>.Instance.leaderboard)
            if (row.leaderboard_type == type) return row.id;
        return null;
    }

    // The type whose board has that id.
    public static LEADERBOARD_TYPE get_id_to_leaderboard(string id)
    {
        foreach (RefLeaderboard row in CSingletonMonobehaviour<CTableManager>.Instance.leaderboard)
            if (row.id == id) return row.leaderboard_type;
        return LEADERBOARD_TYPE.BEST_SCORE;
    }
}
