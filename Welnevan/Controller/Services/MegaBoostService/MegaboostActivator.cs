/*
 * Chooses the megaboost to run for the shared timed-event activator, using the settings' Megaboost
 * list, the player's current event id from megaboostProgress, and a level policy and a time
 * policy.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.TimedEventService;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.MegaBoostService
{
    public class MegaboostActivator : TimedEventActivator<Megaboost>
    {
        private List<ITimedEventPolicy<Megaboost>> policies;

        public MegaboostActivator(ICarServices services, ITimedEventManager<Megaboost> manager) : base(services, manager)
        {
        }

        public override List<ITimedEventPolicy<Megaboost>> Policies
        {
            // The list is built on first read and then cached, so later reads return the same two
            // policy objects.
            get { return policies ?? CreatePolicies(); }
        }

        protected override int CurrentId
        {
            get { return Services.GameStateService.GameState.megaboostProgress.id; }
        }

        protected override List<Megaboost> TimedEvents
        {
            get { return Services.SettingsService.Content.Megaboost; }
        }

        private List<ITimedEventPolicy<Megaboost>> CreatePolicies()
        {
            policies = new List<ITimedEventPolicy<Megaboost>>
            {
                new LevelPolicy<Megaboost>(Services),
                new TimePolicy<Megaboost>(Services)
            };
            return policies;
        }
    }
}
