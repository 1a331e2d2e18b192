/*
 * Merges three sources of ranks for one level, the player's own score, fake ranks and friends'
 * ranks, into one list sorted from highest score down. Refresh only restarts the friends download
 * chain; creating ScoreSender here makes it wait for the update service to complete.
 */
using System;
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.Controller;
using Welnevan.Controller.Services.TweenService;
using Welnevan.Model.Scores;

namespace Welnevan.Controller.Services.RankService
{
    public class RankService : IRankService
    {
        private readonly ICarServices Services;
        public IFriendRanksProvider FriendsRanksProvider;
        public IFakeRanksProvider FakeRanksProvider;
        public IPlayerRankProvider PlayerRankProvider;
        public ScoreSender ScoreSender;

        public RankService(ICarServices services)
        {
            Services = services;
            FriendsRanksProvider = new FriendRanksProvider(Services);
            FakeRanksProvider = new FakeRanksProvider(Services);
            PlayerRankProvider = new PlayerRankProvider(Services);
            ScoreSender = new ScoreSender(Services);
        }
        
        public void Refresh()
        {
            FriendsRanksProvider.Refresh();
        }

        public List<GamerRank> GetRanks(int level)
        {
            var ranks = new List<GamerRank>();
            var playerRank = PlayerRankProvider.GetRank(level);
            // The player's entry is left out when no score is stored for the level.
            if (playerRank != null)
                ranks.Add(playerRank);
            ranks.AddRange(FakeRanksProvider.GetRanks(level));
            var friendsRanks = FriendsRanksProvider.GetRanks(level);
            // Friends' ranks are null until loaded for this level, so an early request may lack
            // them.
            if (friendsRanks != null)
                ranks.AddRange(friendsRanks);
            
            // Descending order: scores 300, 500, 100 become 500, 300, 100. List.Sort is not
            // stable, so equal scores may come out in any order.
            ranks.Sort((a, b) =>
            {
                return b.score.Score.CompareTo(a.score.Score);
            });
            
            return ranks;
        }
    }
}
