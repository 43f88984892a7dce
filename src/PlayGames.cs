using UnityEngine;

/// <summary>
/// Leaderboard calls through Unity's Social API.
/// </summary>
public static class PlayGames
{
    public static void AddScoreToLeaderboard(string leaderboardId, long score)
    {
        Social.ReportScore(score, leaderboardId, success => Debug.Log("점수 등록 : " + success));
    }

    public static void ShowLeaderboardUI()
    {
        Social.ShowLeaderboardUI();
    }
}
