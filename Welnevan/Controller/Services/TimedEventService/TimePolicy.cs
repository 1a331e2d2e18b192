/*
 * Allows an event while game time is in its window. With start 1000 and duration 500, 1000 through
 * 1499 pass.
 */
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.TimedEventService
{
    public class TimePolicy<T> : ITimedEventPolicy<T> where T : TimedEvent
    {
        private readonly ICarServices Services;

        public TimePolicy(ICarServices services)
        {
            Services = services;
        }

        public bool IsAllowed(T timedEvent)
        {
            var time = Services.TimeService.Time;
            return timedEvent.startTime <= time && time < timedEvent.startTime + timedEvent.duration;
        }
    }
}
