using System.Collections.Generic;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.LevelService
{
    /// <summary>
    /// The map levels as the player stands with them: a level (its board position, from 1) is unlocked up to
    /// GameStateService.Level, conquered once a score is kept for it (scores[position - 1] >= 0, -1 meaning
    /// unlocked and not won), its stars come from that score against the board's star points, and hard
    /// levels are the boards marked isHard in the settings.
    /// </summary>
    public class LevelService : ILevelService
    {
        private const int NoScore = -1;

        private readonly ICarServices Services;

        public LevelService(ICarServices services)
        {
            Services = services;
        }

        private List<int> Scores
        {
            get { return Services.GameStateService.GameState.playerProgress.scores; }
        }

        public void LevelWon(int index, int score, float rating)
        {
            // Indexes outside the score list are ignored.
            if (index < 1 || index > Scores.Count)
            {
                return;
            }

            // This is read before SetScore marks the level conquered. Replaying a won level only
            // updates its score; it gives no rating and does not advance the level.
            bool isCurrentLevel = index == Services.GameStateService.Level && !IsConquered(index);
            Services.GameStateService.SetScore(score, index);
            if (isCurrentLevel)
            {
                Services.GameStateService.AddRating(rating);
                Services.GameStateService.SetLevelAndDispatch(index + 1);
            }
        }

        public bool IsUnlocked(int index)
        {
            // Levels 1 through Level inclusive are unlocked.
            return index >= 1 && index <= Services.GameStateService.Level;
        }

        public bool IsConquered(int index)
        {
            return GetScore(index) > NoScore;
        }

        public int GetStarCount(int index)
        {
            int score = GetScore(index);
            return score > NoScore ? GetStarCount(index, score) : 0;
        }

        public int GetStarCount(int index, int score)
        {
            var board = GetBoard(index);
            if (board == null)
            {
                return 0;
            }

            // Thresholds are checked from the highest. For example, with X=100, Y=200, Z=300, a
            // score of 250 gives 2 stars.
            if (score >= board.starPointsZ) return 3;
            if (score >= board.starPointsY) return 2;
            if (score >= board.starPointsX) return 1;
            return 0;
        }

        public bool IsHard(int index)
        {
            var board = GetBoard(index);
            return board != null && board.isHard;
        }

        private int GetScore(int index)
        {
            // A missing game state or an out-of-range index counts as no score.
            if (Services.GameStateService.GameState == null || index < 1 || index > Scores.Count)
            {
                return NoScore;
            }
            return Scores[index - 1];
        }

        private Board GetBoard(int index)
        {
            var provider = Services.SettingsService.BoardProvider;
            // Without a provider the board is null, which means 0 stars and not hard.
            return provider == null ? null : provider.GetBoard(index);
        }
    }
}
