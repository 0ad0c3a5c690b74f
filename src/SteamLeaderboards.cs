using Steamworks;
using UnityEngine.SceneManagement;

/// <summary>
/// Posts scores to the online leaderboards, one board of each kind per stage.
/// </summary>
public static class SteamLeaderboards
{
    public enum Leaderboard
    {
        stageTime
    }

    /// <summary>
    /// To the active stage's board, e.g. "Medieval01 stageTime"; a stage time ranks lower first.
    /// </summary>
    public static void UpdateScore(int score, Leaderboard board, ELeaderboardUploadScoreMethod method)
    {
        SteamLeaderboard_t handle = SteamUserStats.FindOrCreateLeaderboard(SceneManager.GetActiveScene().name + " " + board, ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending);
        SteamUserStats.UploadLeaderboardScore(handle, method, score);
    }
}
