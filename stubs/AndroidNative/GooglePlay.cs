// Stand-in for the Android Native plug-in's Google Play Games part: sign-in (GooglePlayConnection),
// leaderboards and achievements (GooglePlayManager) of the signed-in local player, kept in
// GooglePlay.json in the save folder: {"scores":{board:best}, "unlocked":[id], "steps":{id:n}}.
// Answers come through the plug-in's events on the next frame; its screens are log lines (GAME_LOG).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
    public static event Action ActionPlayerConnected;

    public bool IsConnected { get; private set; }

    public void Connect()
    {
        if (IsConnected) return;
        IsConnected = true;
        Engine.later(() => ActionPlayerConnected?.Invoke());
    }

    public void Disconnect() { IsConnected = false; }
}

public enum GPBoardTimeSpan { ALL_TIME }
public enum GPCollectionType { GLOBAL }

public class GooglePlayerTemplate
{
    public string playerId { get { return "local_player"; } }
}

public class GooglePlayResult
{
    /// Succeeded when there is no error.
    public GooglePlayResult(string error) { IsSucceeded = error == null; }
    public bool IsSucceeded { get; private set; }
}

public class GPScore
{
    public GPScore(int rank, long score) { Rank = rank; LongScore = score; }
    public int Rank { get; private set; }
    public long LongScore { get; private set; }
}

/// A board as loaded: the local player is alone on it, first.
public class GPLeaderboard
{
    readonly GPScore mine;
    public GPLeaderboard(string id, long score) { Id = id; mine = new GPScore(1, score); }
    public string Id { get; private set; }
    public GPScore GetScore(int rank, GPBoardTimeSpan span, GPCollectionType collection) { return rank == 1 ? mine : null; }
    public GPScore GetCurrentPlayerScore(GPBoardTimeSpan span, GPCollectionType collection) { return mine; }
}

public class GP_LeaderboardResult : GooglePlayResult
{
    public GP_LeaderboardResult(GPLeaderboard board, string error) : base(error) { Leaderboard = board; }
    public GPLeaderboard Leaderboard { get; private set; }
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
    public static event Action<GP_LeaderboardResult> ActionScoresListLoaded;

    public GooglePlayerTemplate player { get; } = new GooglePlayerTemplate();
    readonly HashSet<string> unlocked = new HashSet<string>();
    readonly Dictionary<string, int> steps = new Dictionary<string, int>();
    readonly SortedDictionary<string, long> best_scores = new SortedDictionary<string, long>();

    static bool connected { get { return GooglePlayConnection.Instance.IsConnected; } }

    void Awake()
    {
        if (!(Engine.load_data("GooglePlay") is Hashtable data)) return;
        foreach (DictionaryEntry e in (Hashtable)data["scores"]) best_scores[(string)e.Key] = Convert.ToInt64(e.Value);
        foreach (DictionaryEntry e in (Hashtable)data["steps"]) steps[(string)e.Key] = Convert.ToInt32(e.Value);
        unlocked.UnionWith(((ArrayList)data["unlocked"]).Cast<string>());
    }

    void save() { Engine.save_data("GooglePlay", new Hashtable { { "scores", best_scores }, { "unlocked", unlocked }, { "steps", steps } }); }

    /// Keeps the player's best score on the board; not signed in, nothing is kept.
    public void SubmitScoreById(string leaderboard_id, long score)
    {
        if (connected && (!best_scores.TryGetValue(leaderboard_id, out long best) || score > best)) { best_scores[leaderboard_id] = score; save(); }
    }

    /// A board with no score of the player answers failed, as does any call before sign-in.
    public void LoadPlayerCenteredScores(string leaderboard_id, GPBoardTimeSpan span, GPCollectionType collection, int max_results)
    {
        GP_LeaderboardResult r = !connected ? new GP_LeaderboardResult(null, "not signed in")
            : best_scores.TryGetValue(leaderboard_id, out long best) ? new GP_LeaderboardResult(new GPLeaderboard(leaderboard_id, best), null)
            : new GP_LeaderboardResult(null, "no score on " + leaderboard_id);
        Engine.later(() => ActionScoresListLoaded?.Invoke(r));
    }

    /// The first unlock shows Google's "achievement unlocked" note; later ones change nothing.
    public void UnlockAchievementById(string id)
    {
        if (connected && unlocked.Add(id)) { Debug.Log("Google Play: achievement unlocked " + id); save(); }
    }

    public void IncrementAchievementById(string id, int steps)
    {
        if (!connected) return;
        this.steps.TryGetValue(id, out int done);
        this.steps[id] = done + steps;
        save();
    }

    public void ShowAchievementsUI()
    {
        Debug.Log("Google Play achievements: unlocked " + string.Join(", ", unlocked) + "; steps " + string.Join(", ", steps.Select(p => p.Key + " " + p.Value)));
    }

    public void ShowLeaderBoardsUI()
    {
        Debug.Log("Google Play leaderboards: " + string.Join(", ", best_scores.Select(p => p.Key + " " + p.Value)));
    }
}
