/*
 * Rejects only the happening whose id matches saved progress once that progress is Completed; any
 * other happening passes.
 */
using Welnevan.Controller.Services.TimedEventService;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.HappeningService
{
	public class HappeningProgressPolicy : ITimedEventPolicy<Happening>
	{
		readonly ICarServices Services;

		public HappeningProgressPolicy(ICarServices services)
		{
			Services = services;
		}
		
		public bool IsAllowed(Happening timedEvent)
		{
			var happeningProgress = Services.GameStateService.GameState.happeningProgress;
			// Example: progress with id 7 and state Completed blocks happening 7 but allows 8, and
			// id 7 with state Won still allows 7.
			return timedEvent.Id != happeningProgress.id || happeningProgress.state != HappeningState.Completed;
		}
	}
}
