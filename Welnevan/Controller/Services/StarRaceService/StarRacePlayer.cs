/*
 * Starts a map level from the star race, chosen from the game state's current level.
 */
using Welnevan.View;

namespace Welnevan.Controller.Services.StarRaceService
{
    /// <summary>Opens the player's next map level, where the race's stars are won.</summary>
    public class StarRacePlayer : IStarRacePlayer
    {
        private readonly ICarServices Services;

        public StarRacePlayer(ICarServices services)
        {
            Services = services;
        }

        public void PlayNext()
        {
            var level = Services.GameStateService.Level;
            // When Level equals MaxPosition the clicked index is one lower, e.g. Level 120 with
            // MaxPosition 120 clicks 119; any other level is clicked as it is.
            var index = level == Services.SettingsService.BoardProvider.MaxPosition ? level - 1 : level;
            Services.MapService.Clicked(index, LevelStartSource.StarRaceEvent);
        }
    }
}
