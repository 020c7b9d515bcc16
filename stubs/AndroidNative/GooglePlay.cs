// Stand-in for the Android Native plug-in's Google Play Games part: sign-in (GooglePlayConnection),
// leaderboards and achievements (GooglePlayManager), kept in memory for the signed-in local player.
// Answers come through the plug-in's events on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
    public static event Action ActionPlayerConnected, ActionPlayerDisconnected;

    public bool IsConnected { get; private set; }

    public void Connect()
    {
        if (IsConnected) return;
        IsConnected = true;
        AN_Callbacks.later(() => ActionPlayerConnected?.Invoke());
    }

    public void Disconnect()
    {
        if (!IsConnected) return;
        IsConnected = false;
        AN_Callbacks.later(() => ActionPlayerDisconnected?.Invoke());
    }
}

public enum GPBoardTimeSpan { ALL_TIME, WEEK, TODAY }
public enum GPCollectionType { GLOBAL, FRIENDS }

public class GooglePlayerTemplate
{
    public GooglePlayerTemplate(string id, string name) { playerId = id; this.name = name; }
    public string playerId { get; private set; }
    public string name { get; private set; }
}

public class GooglePlayResult
{
    /// Succeeded when there is no error message.
    public GooglePlayResult(string error) { IsSucceeded = error == null; Message = error ?? ""; }
    public bool IsSucceeded { get; private set; }
    public string Message { get; private set; }
}

public class GPScore
{
    public GPScore(int rank, long score, string player_id) { Rank = rank; LongScore = score; PlayerId = player_id; }
    public int Rank { get; private set; }
    public long LongScore { get; private set; }
    public string PlayerId { get; private set; }
}

/// A leaderboard as loaded: its scores by rank (time span and collection are not told apart).
public class GPLeaderboard
{
    public GPLeaderboard(string id, List<GPScore> scores) { Id = id; Scores = scores; }
    public string Id { get; private set; }
    public List<GPScore> Scores { get; private set; }
    public GPScore GetScore(int rank, GPBoardTimeSpan span, GPCollectionType collection) { return Scores.Find(s => s.Rank == rank); }
    public GPScore GetCurrentPlayerScore(GPBoardTimeSpan span, GPCollectionType collection)
    {
        return Scores.Find(s => s.PlayerId == GooglePlayManager.Instance.player.playerId);
    }
}

public class GP_LeaderboardResult : GooglePlayResult
{
    public GP_LeaderboardResult(GPLeaderboard board, string error) : base(error) { Leaderboard = board; }
    public GPLeaderboard Leaderboard { get; private set; }
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
    public static event Action<GP_LeaderboardResult> ActionScoreSubmited, ActionScoresListLoaded;

    public GooglePlayerTemplate player { get; } = new GooglePlayerTemplate("local_player", "Player");
    public readonly HashSet<string> unlocked_achievements = new HashSet<string>();
    public readonly Dictionary<string, int> achievement_steps = new Dictionary<string, int>();
    readonly Dictionary<string, long> best_scores = new Dictionary<string, long>();

    static bool connected { get { return GooglePlayConnection.Instance.IsConnected; } }

    /// Keeps the player's best score on the board; not signed in, nothing is kept.
    public void SubmitScoreById(string leaderboard_id, long score)
    {
        if (connected && (!best_scores.TryGetValue(leaderboard_id, out long best) || score > best)) best_scores[leaderboard_id] = score;
        GP_LeaderboardResult r = result(leaderboard_id);
        AN_Callbacks.later(() => ActionScoreSubmited?.Invoke(r));
    }

    public void LoadPlayerCenteredScores(string leaderboard_id, GPBoardTimeSpan span, GPCollectionType collection, int max_results)
    {
        GP_LeaderboardResult r = result(leaderboard_id);
        AN_Callbacks.later(() => ActionScoresListLoaded?.Invoke(r));
    }

    public void LoadTopScores(string leaderboard_id, GPBoardTimeSpan span, GPCollectionType collection, int max_results)
    {
        LoadPlayerCenteredScores(leaderboard_id, span, collection, max_results);
    }

    /// A board with no score of the player answers failed, as does any call before sign-in.
    GP_LeaderboardResult result(string id)
    {
        if (!connected) return new GP_LeaderboardResult(null, "not signed in");
        if (!best_scores.TryGetValue(id, out long best)) return new GP_LeaderboardResult(null, "no score on " + id);
        return new GP_LeaderboardResult(new GPLeaderboard(id, new List<GPScore> { new GPScore(1, best, player.playerId) }), null);
    }

    public void UnlockAchievementById(string id)
    {
        if (connected) unlocked_achievements.Add(id);
    }

    public void IncrementAchievementById(string id, int steps)
    {
        if (!connected) return;
        achievement_steps.TryGetValue(id, out int done);
        achievement_steps[id] = done + steps;
    }

    // The Google Play screens: nothing is drawn here.
    public void ShowAchievementsUI() { }
    public void ShowLeaderBoardsUI() { }
    public void ShowLeaderBoardById(string leaderboard_id) { }
}
