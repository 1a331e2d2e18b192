/*
 * Supplies the TimedEventActivator base with what it needs to choose a free-boost event. That is
 * the FreeBoost list from the settings content, the id of the event recorded in the game state,
 * and two policies exposed through the overridden Policies, one on level and one on time.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.TimedEventService;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.FreeBoostService
{
    public class FreeBoostActivator : TimedEventActivator<FreeBoost>
    {
        private List<ITimedEventPolicy<FreeBoost>> policies;

        public FreeBoostActivator(ICarServices services, ITimedEventManager<FreeBoost> manager) : base(services, manager)
        {
        }

        public override List<ITimedEventPolicy<FreeBoost>> Policies
        {
            // The list is built on the first read and cached in the policies field, so later reads
            // return the same two policy instances.
            get { return policies ?? CreatePolicies(); }
        }

        protected override int CurrentId
        {
            // The game state is read on every call, so this reflects the id that FreeBoostService
            // stored when the last event started.
            get { return Services.GameStateService.GameState.freeBoostProgress.id; }
        }

        protected override List<FreeBoost> TimedEvents
        {
            get { return Services.SettingsService.Content.FreeBoost; }
        }

        private List<ITimedEventPolicy<FreeBoost>> CreatePolicies()
        {
            policies = new List<ITimedEventPolicy<FreeBoost>>
            {
                new LevelPolicy<FreeBoost>(Services),
                new TimePolicy<FreeBoost>(Services)
            };
            return policies;
        }
    }
}
