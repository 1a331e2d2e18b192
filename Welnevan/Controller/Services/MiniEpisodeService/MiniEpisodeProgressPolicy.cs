/*
 * Blocks only one case: the episode whose id equals the saved progress id while that progress is
 * Completed. Any other episode, or the current one in any other state, passes.
 */
using Welnevan.Controller.Services.TimedEventService;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.MiniEpisodeService
{
    public class MiniEpisodeProgressPolicy : ITimedEventPolicy<MiniEpisode>
    {
		private readonly ICarServices Services;
		
		public MiniEpisodeProgressPolicy(ICarServices services){
			Services = services;
		}

        public bool IsAllowed(MiniEpisode timedEvent)
        {
            var miniEpisodeProgress = Services.GameStateService.GameState.miniEpisodeProgress;
            return timedEvent.Id != miniEpisodeProgress.id || miniEpisodeProgress.state != MiniEpisodeState.Completed;
        }
    }
}
