/*
 * Yes/no check that decides whether a given TimedEvent of type T is allowed.
 */
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.TimedEventService
{
    public interface ITimedEventPolicy<T> where T : TimedEvent
    {
        bool IsAllowed(T timedEvent);
    }
}
