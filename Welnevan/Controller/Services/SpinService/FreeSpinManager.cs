/*
 * Tracks the free spin cooldown. It caches the player's stats and Parameters when the game state
 * and settings events fire, and stays inactive until both are present. Update reports the
 * remaining time about once a second, and Spin records the current time as the last free spin.
 */
using System;
using Welnevan.Controller.Services.Game.Controller;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using Welnevan.Model.Player;

namespace Welnevan.Controller.Services.SpinService
{
    public class FreeSpinManager : IFreeSpinManager, Updatable
    {
        readonly ICarServices Services;
        public GamerStats stats;
        public Parameters parameters;

        /// <summary>
        /// Seconds until the next report. Because it starts at zero, the first Update after loading
        /// reports at once.
        /// </summary>
        float time;

        public event Action<long> OnSpinTimeChanged;
        public event Action OnSpin;

        public FreeSpinManager(ICarServices services)
        {
            Services = services;
            services.SettingsService.OnSettingsSet += OnSettingsSet;
            services.GameStateService.OnGameStateSet += OnGameStateSet;
        }

        public void Update(float deltaTime)
        {
            time -= deltaTime;
            if(time < 0f && IsLoaded())
            {
                // Remaining cooldown, in the units of TimeService.Time, which the one-day check
                // treats as milliseconds. With a duration of 3,600,000 and a spin made 1,000,000
                // ago this is 2,600,000; it goes negative once a spin is available.
                var total = parameters.freeSpinDuration - (Services.TimeService.Time - stats.lastFreeSpinTime);
                if(OnSpinTimeChanged != null)
                    OnSpinTimeChanged(total);

                // If more than a day has passed since a spin became available, the row count
                // restarts.
                if(total < -TimeSpan.FromDays(1f).TotalMilliseconds)
                {//reset cycle
                    if(stats.freeSpinsInRow != 0)
                        stats.freeSpinsInRow = 0;
                }

                time = 1f;
            }
        }

        public bool CanSpin()
        { return Services.TimeService.Time - stats.lastFreeSpinTime > parameters.freeSpinDuration; }

        public SpinResult Spin()
        {
            stats.lastFreeSpinTime = Services.TimeService.Time;
            var result = SpinResult.Default;

            // When the row count is exactly 5, the spin is a bonus and the count goes back to
            // zero; this method never increments the count.
            if(stats.freeSpinsInRow == 5)
            {
                stats.freeSpinsInRow = 0;
                result = SpinResult.Bonus;
            }
            else result = SpinResult.Default;

            if(OnSpin != null)
                OnSpin();

            return result;
        }

        private void OnGameStateSet()
        { stats = Services.GameStateService.GameState.stats; }

        private void OnSettingsSet()
        { parameters = Services.SettingsService.GetParameters(); }

        bool IsLoaded()
        { return stats != null && parameters != null; }
    }
}
