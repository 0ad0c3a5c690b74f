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
    /// The board's name for the active stage, e.g. "Medieval01 stageTime".
    /// </summary>
    public static string GetBoardName(Leaderboard board)
    {
        return SceneManager.GetActiveScene().name + " " + board;
    }

    /// <summary>
    /// Uploads the score; a stage time ranks lower first.
    /// </summary>
    public static void UpdateScore(int score, Leaderboard board, ELeaderboardUploadScoreMethod method)
    {
        SteamLeaderboard_t handle = SteamUserStats.FindOrCreateLeaderboard(GetBoardName(board), getSortMethod(board));
        SteamUserStats.UploadLeaderboardScore(handle, method, score);
    }

    static ELeaderboardSortMethod getSortMethod(Leaderboard board)
    {
        switch (board)
        {
            case Leaderboard.stageTime: return ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending;
        }
        return ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending;
    }
}
