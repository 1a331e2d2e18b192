/*
 * Allows a review prompt only when the player's current position is one of the configured review
 * positions.
 */
namespace Welnevan.Controller.Services.ReviewService
{
    public class LevelReviewPolicy : IReviewPolicy
    {
        private readonly ICarServices Services;

        public LevelReviewPolicy(ICarServices services)
        {
            Services = services;
        }

        public bool IsAllowed()
        {
            return Services.SettingsService.GetParameters().reviewPositions.Contains(Services.PlayService.Position);
        }
    }
}
