// Stand-in for Steamworks' ELeaderboardSortMethod: which scores a leaderboard ranks first.
namespace Steamworks
{
    public enum ELeaderboardSortMethod
    {
        /// <summary>Lower is better (times).</summary>
        k_ELeaderboardSortMethodAscending = 1,
        /// <summary>Higher is better.</summary>
        k_ELeaderboardSortMethodDescending = 2,
    }
}
