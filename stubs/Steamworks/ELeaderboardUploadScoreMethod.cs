// Stand-in for Steamworks' ELeaderboardUploadScoreMethod: how an upload treats the stored score.
namespace Steamworks
{
    public enum ELeaderboardUploadScoreMethod
    {
        k_ELeaderboardUploadScoreMethodNone = 0,
        k_ELeaderboardUploadScoreMethodKeepBest = 1,
    }
}
