/*
 * Plugs the star race into the generic timed-event activator by supplying the races listed in the
 * settings and the id of the race held in the game state's progress. It also supplies the policies
 * the activator applies: one on the player's level and one on time.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.TimedEventService;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.StarRaceService
{
    public class StarRaceActivator : TimedEventActivator<StarRace>
    {
        private List<ITimedEventPolicy<StarRace>> policies;

        public StarRaceActivator(ICarServices services, ITimedEventManager<StarRace> manager) : base(services, manager)
        {
        }

        public override List<ITimedEventPolicy<StarRace>> Policies
        {
            // The list is built on first access and kept in the field, so later reads return the
            // same two policy instances.
            get { return policies ?? CreatePolicies(); }
        }

        protected override int CurrentId
        {
            get { return Services.GameStateService.GameState.starRaceProgress.id; }
        }

        protected override List<StarRace> TimedEvents
        {
            get { return Services.SettingsService.Content.StarRace; }
        }

        /// <summary>
        /// Also assigns the field, which is what makes the getter's cache work.
        /// </summary>
        private List<ITimedEventPolicy<StarRace>> CreatePolicies()
        {
            policies = new List<ITimedEventPolicy<StarRace>>
            {
                new LevelPolicy<StarRace>(Services),
                new TimePolicy<StarRace>(Services)
            };
            return policies;
        }
    }
}
