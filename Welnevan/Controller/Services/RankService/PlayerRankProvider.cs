/*
 * Builds the player's own rank for a level from the progress scores in the game state, giving null
 * when the stored score is negative.
 */
using Welnevan.Controller.Services.Game.Controller;
using Welnevan.Controller.Services.HttpService.Requests;
using Welnevan.Model.Player;
using Welnevan.Model.Scores;

namespace Welnevan.Controller.Services.RankService
{
    public class PlayerRankProvider : IPlayerRankProvider
    {
        private readonly ICarServices Services;

        public PlayerRankProvider(ICarServices services)
        {
            Services = services;
        }

        public GamerRank GetRank(int level)
        {
            // Levels count from 1 and the scores array from 0, so level 1 reads index 0.
            var score = Services.GameStateService.GameState.playerProgress.scores[level - 1];
            // A negative score marks a level with no result, which leaves the player out of the
            // ranking.
            if (score < 0)
                return null;
            return CreateRank(score);
        }

        private GamerRank CreateRank(int score)
        {
            return new GamerRank()
            {
                player = Services.PlayerService.Player,
                score = new ScoreModel()
                {
                    Score = score
                }
            };
        }
    }
}
