/*
 * Builds and caches a per-level list of three made-up rank entries, each pairing a fake friend
 * with a score taken from that level's board thresholds. The first call for a level creates the
 * list, stores it, and then fills it. Later calls return that same cached list instance.
 */
using System.Collections.Generic;
using Welnevan.Model.Game.Objects;
using Welnevan.Model.Scores;

namespace Welnevan.Controller.Services.RankService
{
    public class FakeRanksProvider : IFakeRanksProvider
    {
        public const float startPointsYModificator = 0.75f;
        private readonly ICarServices Services;
        /// <summary>
        /// Cache keyed by level. Each level's list is built once and handed out by reference on
        /// every later call.
        /// </summary>
        private readonly Dictionary<int, List<GamerRank>> LevelToScores = new Dictionary<int, List<GamerRank>>();

        public FakeRanksProvider(ICarServices services)
        {
            Services = services;
        }

        public List<GamerRank> GetRanks(int level)
        {
            List<GamerRank> scores = null;
            if(LevelToScores.TryGetValue(level, out scores))
            {
                return scores;
            }

            scores = new List<GamerRank>();
            // The list is cached before the board lookup. If a level has no board, the empty list
            // stays cached and that level is never retried.
            LevelToScores.Add(level, scores);
            Board board = Services.SettingsService.BoardProvider.GetBoard(level);
            if (board == null)
            {
                return scores;
            }

            // Only indexes 0, 1 and 2 are read below. A provider list with fewer than three
            // friends makes the indexer throw ArgumentOutOfRangeException.
            List<Model.Friend.FakeFriend> fakeFriends = Services.FriendService.FakeFriendsProvider.GetFakeRankFriends(level);
            scores.Add(CreateFake(fakeFriends[0], board.starPointsY));
            // The middle entry gets a fraction of the Y threshold, truncated by the int cast. For
            // example, starPointsY 1000 gives 750, and 999 gives 749.
            scores.Add(CreateFake(fakeFriends[1], (int)(board.starPointsY * startPointsYModificator)));
            scores.Add(CreateFake(fakeFriends[2], board.starPointsX));

            return scores;
        }

        private GamerRank CreateFake(Model.Friend.FakeFriend friend, int value)
        {
            GamerRank rank = new GamerRank() { fakeFriend = friend };
            rank.score = new ScoreModel();
            rank.score.Score = value;

            return rank;
        }
    }
}
