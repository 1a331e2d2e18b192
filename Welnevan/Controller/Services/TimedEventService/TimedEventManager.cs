/*
 * Holds the current contest and its milliseconds left. Update recalculates once per TickInterval,
 * and calls Refresh while there is no contest or once it has ended. OnTimeChanged reports the time
 * left only while a contest exists.
 */
using System;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.TimedEventService
{
    public abstract class TimedEventManager<T> : ITimedEventManager<T> where T : TimedEvent
    {
        public const int NO_CONTEST_ID = -1;
        private const float TickInterval = 1f;

        protected readonly ICarServices Services;
        private float tickTime;

        public event Action<T> OnChanged;
        public event Action<long> OnTimeChanged;

        public T Contest { get; private set; }

        /// <summary>Milliseconds left until the current contest ends (0 without a contest).</summary>
        public long Time { get; private set; }

        protected TimedEventManager(ICarServices services)
        {
            Services = services;
        }

        public void Set(T timedEvent)
        {
            // Setting null while none is set raises nothing. Setting the same contest again still
            // raises OnChanged.
            if (timedEvent == null && Contest == null)
            {
                return;
            }
            Contest = timedEvent;
            // Restarting the countdown puts the next recalculation a full interval after the
            // change.
            tickTime = TickInterval;
            Time = CalculateTimeLeft();
            if (OnChanged != null) OnChanged(Contest);
            if (Contest != null && OnTimeChanged != null) OnTimeChanged(Time);
        }

        public int ReturnContestIdIfExists()
        {
            return Contest != null ? Contest.Id : NO_CONTEST_ID;
        }

        public long ReturnTimeIfExists()
        {
            return Contest != null ? Time : 0;
        }

        public void Update(float deltaTime)
        {
            tickTime -= deltaTime;
            // With deltaTime 0.3 the fourth call reaches -0.2 and ticks. Reset to 1 drops the
            // overshoot.
            if (tickTime > 0) return;
            tickTime = TickInterval;

            if (Contest == null)
            {
                // a contest that begins meanwhile is picked as it begins
                Refresh();
                return;
            }

            Time = CalculateTimeLeft();
            // An ended contest gets Refresh instead of an OnTimeChanged with 0.
            if (Time <= 0)
            {
                Refresh();
                return;
            }

            if (OnTimeChanged != null) OnTimeChanged(Time);
        }

        /// <summary>Picks the contest again, once the current one has ended or while there is none.</summary>
        protected abstract void Refresh();

        private long CalculateTimeLeft()
        {
            if (Contest == null) return 0;
            // Clamped at 0 for a contest already over.
            return Math.Max(0, Contest.startTime + Contest.duration - Services.TimeService.Time);
        }
    }
}
