// Stand-in for Steamworks' SteamUserStats, the online leaderboard service: synchronous and in memory,
// it keeps this user's score on each board by name.
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamUserStats
    {
        class Board
        {
            public ELeaderboardSortMethod sort;
            public bool hasScore;
            public int score;
        }

        static readonly Dictionary<string, SteamLeaderboard_t> byName = new Dictionary<string, SteamLeaderboard_t>();
        static readonly List<Board> boards = new List<Board>();

        public static SteamLeaderboard_t FindOrCreateLeaderboard(string pchLeaderboardName, ELeaderboardSortMethod eLeaderboardSortMethod)
        {
            SteamLeaderboard_t handle;
            if (!byName.TryGetValue(pchLeaderboardName, out handle))
            {
                boards.Add(new Board { sort = eLeaderboardSortMethod });
                byName[pchLeaderboardName] = handle = new SteamLeaderboard_t((ulong)boards.Count);
            }
            return handle;
        }

        /// <summary>Stores the score; KeepBest keeps the better one by the board's sort, None stores nothing.</summary>
        public static void UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore)
        {
            Board board = boards[(int)hSteamLeaderboard.m_SteamLeaderboard - 1];
            if (eLeaderboardUploadScoreMethod == ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodNone) return;
            bool better = board.sort == ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending ? nScore < board.score : nScore > board.score;
            if (eLeaderboardUploadScoreMethod == ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest && board.hasScore && !better) return;
            board.hasScore = true;
            board.score = nScore;
        }

        /// <summary>The stand-in's own read (not part of the library): the stored score, false when none is.</summary>
        public static bool GetLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, out int score)
        {
            Board board = boards[(int)hSteamLeaderboard.m_SteamLeaderboard - 1];
            score = board.score;
            return board.hasScore;
        }

        internal static void ResetState()
        {
            byName.Clear();
            boards.Clear();
        }
    }
}
