/*
 * The constructor registers ShowIfPossible for startup and for entering the map. An intro is shown
 * only when the contest started after the last show time, which is stored as a game-time string in
 * player prefs.
 */
using Welnevan.Controller.Services.EntranceService;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.TimedEventService
{
    /// <summary>Shows a contest's intro popup on entering the map, once for each contest.</summary>
    public abstract class TimedEventIntroductor<T> where T : TimedEvent
    {
        protected readonly ICarServices Services;

        protected TimedEventIntroductor(ICarServices services)
        {
            Services = services;
            Services.EntranceService.RegisterStartup(ShowIfPossible, Order);
            Services.EntranceService.RegisterMap(ShowIfPossible, Order);
        }

        protected abstract string LastShowTimePrefKey { get; }

        protected abstract T TimedEvent { get; }

        protected abstract EntranceOrder Order { get; }

        protected abstract void Show();

        public bool ShowIfPossible()
        {
            var timedEvent = TimedEvent;
            // Last shown at 5000: a contest starting at 6000 shows, one starting at 4000 does not.
            if (timedEvent == null || GetLastShowTime() >= timedEvent.startTime)
            {
                return false;
            }

            // The time is saved before Show, so the same contest is not introduced twice even if
            // Show fails.
            Services.PlayerPrefsService.SaveString(LastShowTimePrefKey, Services.TimeService.Time.ToString());
            Show();
            return true;
        }

        private long GetLastShowTime()
        {
            long value;
            if (Services.PlayerPrefsService.HasKey(LastShowTimePrefKey) && long.TryParse(Services.PlayerPrefsService.GetString(LastShowTimePrefKey), out value))
            {
                return value;
            }
            // A missing or unparsable value gives 0, so any contest starting after 0 shows.
            return 0;
        }
    }
}
