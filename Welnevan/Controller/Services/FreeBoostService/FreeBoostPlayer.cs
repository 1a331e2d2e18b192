using Welnevan.View;

namespace Welnevan.Controller.Services.FreeBoostService
{
    /// <summary>Opens the player's next map level, where the free boost is used.</summary>
    public class FreeBoostPlayer : IFreeBoostPlayer
    {
        private readonly ICarServices Services;
        private readonly LevelStartSource Source;

        public FreeBoostPlayer(ICarServices services, LevelStartSource source)
        {
            Services = services;
            Source = source;
        }

        public void PlayNext()
        {
            // Opens the player's current level with the Source given at construction;
            // FreeBoostService passes FreeBoostEvent.
            Services.MapService.Clicked(Services.GameStateService.Level, Source);
        }
    }
}
