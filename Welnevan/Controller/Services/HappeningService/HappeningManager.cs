/*
 * Timed-event manager for happenings whose Refresh is routed to HappeningService.Refresh, which in
 * turn refreshes the activator.
 */
using Welnevan.Controller.Services.TimedEventService;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.HappeningService
{
	public class HappeningManager : TimedEventManager<Happening>
	{
		public HappeningManager(ICarServices services) : base(services) {}
		
		protected override void Refresh()
		{
			Services.HappeningService.Refresh();
		}
	}
}
