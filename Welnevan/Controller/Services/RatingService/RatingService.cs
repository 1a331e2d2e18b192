using System.Collections.Generic;
using Welnevan.Model.Game;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.RatingService
{
    /// <summary>
    /// The player's skill against a board's. The player's rating is the game state's skill points
    /// per level passed (GameStateService.GetRating: won seeds add their rating, a retry of the
    /// current level takes 100 off); below the board's lowRating the player is a Noob, above its
    /// highRating a Master, else Regular (also on a board that gives no ratings). A seed's rating comes from the settings' SeedRatings.
    /// </summary>
    public class RatingService : IRatingService
    {
        private readonly ICarServices Services;

        public RatingService(ICarServices services)
        {
            Services = services;
        }

        public RatingLevel GetRatingLevel(Board board)
        {
            if (board == null || (board.lowRating == 0f && board.highRating == 0f))
            {
                return RatingLevel.Regular;
            }

            int rating = Services.GameStateService.GetRating();
            // Both bounds are exclusive. E.g. with low 50 and high 200, 49 is Noob, 50 and 200 are
            // Regular, and 201 is Master.
            if (rating < board.lowRating)
            {
                return RatingLevel.Noob;
            }
            if (rating > board.highRating)
            {
                return RatingLevel.Master;
            }
            return RatingLevel.Regular;
        }

        /// <summary>The rating the settings give the seed on the board at that position; 0 when none is given.</summary>
        public float GetSeedRating(int board, string seed)
        {
            // Missing settings content, or a null seed, gives 0.
            List<SeedRating> ratings = Services.SettingsService.Content != null ? Services.SettingsService.Content.SeedRatings : null;
            if (ratings == null || seed == null)
            {
                return 0f;
            }
            for (int i = 0; i < ratings.Count; i++)
            {
                // When a board and seed pair is listed twice, the first match wins.
                if (ratings[i].board == board && ratings[i].seed == seed)
                {
                    return ratings[i].rating;
                }
            }
            return 0f;
        }
    }
}
