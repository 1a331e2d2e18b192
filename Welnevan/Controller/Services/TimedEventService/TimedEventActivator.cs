/*
 * Refresh picks one event and hands it, or null, to the manager. It skips events that fail any
 * policy and prefers the one with CurrentId, else the first allowed one in list order.
 */
using System.Collections.Generic;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.TimedEventService
{
    public abstract class TimedEventActivator<T> : ITimedEventActivator where T : TimedEvent
    {
        protected readonly ICarServices Services;
        protected readonly ITimedEventManager<T> Manager;

        public abstract List<ITimedEventPolicy<T>> Policies { get; }

        /// <summary>Id of the contest the player's progress belongs to.</summary>
        protected abstract int CurrentId { get; }

        /// <summary>The contests of the settings.</summary>
        protected abstract List<T> TimedEvents { get; }

        protected TimedEventActivator(ICarServices services, ITimedEventManager<T> manager)
        {
            Services = services;
            Manager = manager;
        }

        public void Refresh()
        {
            Manager.Set(FindActive());
        }

        private T FindActive()
        {
            // Without settings content or game state it yields null, which clears the manager's
            // contest.
            if (Services.SettingsService.Content == null || Services.GameStateService.GameState == null)
            {
                return null;
            }

            var timedEvents = TimedEvents;
            if (timedEvents == null)
            {
                return null;
            }

            T found = null;
            for (int i = 0; i < timedEvents.Count; i++)
            {
                var timedEvent = timedEvents[i];
                if (!IsAllowed(timedEvent)) continue;

                // The player's own contest wins wherever it stands. With A (id 5) and B (id 7)
                // both allowed, CurrentId 7 gives B and CurrentId 9 gives A.
                if (timedEvent.Id == CurrentId)
                {
                    return timedEvent;
                }
                if (found == null)
                {
                    found = timedEvent;
                }
            }
            return found;
        }

        private bool IsAllowed(T timedEvent)
        {
            var policies = Policies;
            // Every policy must allow the event, and an empty list allows all.
            for (int i = 0; i < policies.Count; i++)
            {
                if (!policies[i].IsAllowed(timedEvent))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
