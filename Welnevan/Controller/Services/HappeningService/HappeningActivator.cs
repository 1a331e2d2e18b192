/*
 * Configures the generic timed-event activator for happenings. The candidate list comes from
 * settings content, the current id comes from saved happening progress, and the policy list
 * combines level, time and happening-progress checks.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.TimedEventService;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.HappeningService
{
	public class HappeningActivator : TimedEventActivator<Happening>
	{
		public List<ITimedEventPolicy<Happening>> polices;

		public override List<ITimedEventPolicy<Happening>> Policies
		{
			get 
			{
				// The default list is built on first read and cached in polices; assigning polices
				// beforehand replaces it.
				return polices ?? CreatePolicies();
			}
		}
		
		protected override int CurrentId
		{
			get { return Services.GameStateService.GameState.happeningProgress.id; }
		}

		protected override List<Happening> TimedEvents
		{
			get { return Services.SettingsService.Content.Event; }
		}

		public HappeningActivator(ICarServices services, ITimedEventManager<Happening> manager) : base(services, manager) {}

		private List<ITimedEventPolicy<Happening>> CreatePolicies()
		{
			polices = new List<ITimedEventPolicy<Happening>>();
			polices.Add(new LevelPolicy<Happening>(Services));
			polices.Add(new TimePolicy<Happening>(Services));
			polices.Add(new HappeningProgressPolicy(Services));
			return polices;
		}
	}
}
