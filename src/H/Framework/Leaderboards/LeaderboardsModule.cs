using System;
using System.Collections.Generic;
using System.Linq;
using H.Common;
using Services;

namespace H.Framework.Leaderboards
{
    /// <summary>
    /// One leaderboard row.
    /// </summary>
    public class ScoreNode
    {
        public string UID;
        public string displayName;
        public string avatarUrl;
        public long score;
    }

    /// <summary>
    /// The game's default leaderboard on the leaderboard server. Fetches ask it on the next frame
    /// and raise their event when it answers.
    /// </summary>
    public class LeaderboardsModule
    {
        public event Action<List<ScoreNode>, string> OnLeaderboardFetched;
        public event Action<long> OnBestScoreFetched;

        static string GameName => HCommon.Config.GetGameConfig().GameName;

        // Posts the signed-in user's score (the server keeps the higher).
        public void SetScoreDefault(long score)
        {
            var user = HFramework.Auth.CurrentUser;
            LeaderboardServer.Post(GameName, user.UId, user.DisplayName, score);
        }

        // Raises OnLeaderboardFetched with the rows best first and the game name.
        public void FetchLeaderboards()
        {
            string game = GameName;
            HRunner.Instance.NextFrame(() =>
            {
                LeaderboardServer.Top(game, rows =>
                {
                    var nodes = rows.Select(r => new ScoreNode { UID = r.Uid, displayName = r.Name, avatarUrl = "", score = r.Score }).ToList();
                    OnLeaderboardFetched?.Invoke(nodes, game);
                });
            });
        }

        // Raises OnBestScoreFetched with the user's stored score (0 when none).
        public void FetchBestScore()
        {
            string game = GameName;
            string uid = HFramework.Auth.CurrentUser.UId;
            HRunner.Instance.NextFrame(() =>
            {
                LeaderboardServer.Get(game, uid, row => OnBestScoreFetched?.Invoke(row == null ? 0 : row.Score));
            });
        }
    }
}
