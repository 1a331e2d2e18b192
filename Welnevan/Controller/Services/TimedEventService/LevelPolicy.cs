/*
 * Allows an event only once the GameStateService level reaches its minLevel, and an equal level
 * counts.
 */
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.TimedEventService
{
    public class LevelPolicy<T> : ITimedEventPolicy<T> where T : TimedEvent
    {
        private readonly ICarServices Services;

        public LevelPolicy(ICarServices services)
        {
            Services = services;
        }

        public bool IsAllowed(T timedEvent)
        {
            return timedEvent.minLevel <= Services.GameStateService.Level;
        }
    }
}
