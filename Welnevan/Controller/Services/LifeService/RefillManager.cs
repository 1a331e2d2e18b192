/*
 * Refills lives over time, using the saved last refill time and the refill duration from the
 * settings. Nothing happens until both the game state and the settings are set, and either may
 * arrive first, because each setter retries the calculation. Once both are loaded, Update checks
 * about once a second, grants any whole refill periods that have passed and reports the time left
 * until the next one through OnTimeChanged.
 */
using System;
using Welnevan.Controller.Services.GameStateService;
using Welnevan.Controller.Services.SettingsService;
using Welnevan.Controller.Services.TimeService;

namespace Welnevan.Controller.Services.LifeService
{
    public class RefillManager : IRefillManager, Game.Controller.Updatable
    {
        private readonly IGameStateService GameStateService;
        private readonly ISettingsService SettingsService;
        private readonly ITimeService TimeService;
        private readonly ICarServices Services;

        private Model.Player.GamerStats stats;
        private Model.Game.Objects.Parameters parameters;
        /// <summary>
        /// Countdown to the next check. It starts at 0, so the first Update after loading checks at
        /// once.
        /// </summary>
        private float time;

        public RefillManager(ICarServices services)
        {
            GameStateService = services.GameStateService;
            SettingsService = services.SettingsService;
            TimeService = services.TimeService;
            Services = services;
        }

        public event Action<long> OnTimeChanged;

        public void OnGameStateSet()
        {
            stats = GameStateService.GameState.stats;
            CalculateRefillIfLoaded();
        }

        public void OnSettingsSet()
        {
            parameters = SettingsService.GetParameters();
            CalculateRefillIfLoaded();
        }

        public void Update(float deltaTime)
        {
            time -= deltaTime;
            if (time < 0 && IsLoaded() && IsActive())
            {
                CheckRefill();
            }
        }

        private void CalculateRefillIfLoaded()
        {
            if (!IsLoaded()) return;
            if (IsActive())
            {
                var timeDiff = TimeService.Time - stats.lastRefillTime;
                // The cast truncates: with refillDuration 1800 and 4000 elapsed, count is 2 and
                // the remaining 400 carry over.
                int count = (int)(timeDiff / parameters.refillDuration);
                if (count > 0)
                {
                    UpdateLifes(count);
                }
            }
        }

        private void CheckRefill()
        {
            CalculateRefillIfLoaded();
            // Continuing the example, after lastRefillTime moves forward by 3600 this reports 1800
            // - 400 = 1400.
            if (OnTimeChanged != null) OnTimeChanged(parameters.refillDuration - (TimeService.Time - stats.lastRefillTime));
            time = 1f;
        }

        private void UpdateLifes(int count)
        {
            int newLifes = Math.Min(parameters.maxLifes, stats.lifes + count);
            // The refill time advances by whole periods even when lives are already full, so time
            // spent at the maximum is not saved up.
            stats.lastRefillTime += count * parameters.refillDuration;
            // Analytics and the dispatch run only if lives were below the maximum, and the
            // reported gain is taken after the cap.
            if (stats.lifes < parameters.maxLifes)
            {
				Services.AnalyticsService.Helper.Refill(newLifes - stats.lifes);
                GameStateService.SetLifesAndDispatch(newLifes);
            }
        }

        private bool IsLoaded()
        {
            return stats != null && parameters != null;
        }

        private bool IsActive()
        {
            // A last refill time of 0 means no refill is running, and nothing is granted.
            return stats.lastRefillTime != 0;
        }
    }
}
