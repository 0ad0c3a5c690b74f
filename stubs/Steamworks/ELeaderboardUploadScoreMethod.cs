// Stand-in for Steamworks' ELeaderboardUploadScoreMethod: how an upload treats the stored score.
namespace Steamworks
{
    public enum ELeaderboardUploadScoreMethod
    {
        k_ELeaderboardUploadScoreMethodNone = 0,
        /// <summary>Keeps the better of the stored and the new score, by the board's sort method.</summary>
        k_ELeaderboardUploadScoreMethodKeepBest = 1,
        /// <summary>Replaces the stored score.</summary>
        k_ELeaderboardUploadScoreMethodForceUpdate = 2,
    }
}
