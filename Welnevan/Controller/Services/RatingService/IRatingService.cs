/*
 * Declares the player's rating level on a board and a seed's rating lookup.
 */
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.RatingService
{
    public interface IRatingService
    {
        RatingLevel GetRatingLevel(Board board);
        float GetSeedRating(int board, string seed);
    }
}
