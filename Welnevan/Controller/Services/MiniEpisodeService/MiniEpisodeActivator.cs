/*
 * Supplies the timed-event base class with three things: the mini-episode list from settings
 * content, the current episode id from saved game state, and a lazily built set of policies
 * (level, time and mini-episode progress). The policies are created on the first read of Policies
 * and cached in the public field polices, so a list assigned to that field beforehand is used
 * instead.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.TimedEventService;
using Welnevan.Model.Game.Objects;
using Welnevan.Model.Player;

namespace Welnevan.Controller.Services.MiniEpisodeService
{
    public class MiniEpisodeActivator : TimedEventActivator<MiniEpisode>
    {
		public List<ITimedEventPolicy<MiniEpisode>> polices;
		/// <summary>
		/// The null check means the first read builds and stores the list, and every later read
		/// returns that same instance.
		/// </summary>
		public override List<ITimedEventPolicy<MiniEpisode>> Policies {get {return polices != null ? polices : CreatePolicies();}}
		protected override int CurrentId{get{return Services.GameStateService.GameState.miniEpisodeProgress.id;}}
		protected override List<MiniEpisode> TimedEvents{get{return Services.SettingsService.Content.MiniEpisode;}}

		public MiniEpisodeActivator(ICarServices services, ITimedEventManager<MiniEpisode> manager) : base(services, manager)
		{}

		private List<ITimedEventPolicy<MiniEpisode>> CreatePolicies()
		{
			polices = new List<ITimedEventPolicy<MiniEpisode>>
			{
				new LevelPolicy<MiniEpisode>(Services),
				new TimePolicy<MiniEpisode>(Services),
				new MiniEpisodeProgressPolicy(Services),
			};
			return polices;
		}
	}
}
