/*
 * Specializes the timed-event manager for mini-episodes, handing its refresh step off to
 * Services.MiniEpisode.Refresh.
 */
using Welnevan.Controller.Services.TimedEventService;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.MiniEpisodeService
{
    public class MiniEpisodeManager : TimedEventManager<MiniEpisode>
    {
		public MiniEpisodeManager(ICarServices services) : base(services) {}

		protected override void Refresh()
		{
			Services.MiniEpisode.Refresh();
		}
	}
}
