/*
 * Needs both the stats from the game state and the parameters from the settings, which arrive
 * through OnGameStateSet and OnSettingsSet in either order. Each of these recalculates once both
 * are present. Update, called each frame, recalculates and reports only while a refill is pending,
 * and at most once a second.
 */
using System;
using Welnevan.Controller.Services.LifeService;

namespace Welnevan.Controller.Services.FuelService
{
    /// <summary>
    /// Refills the fuel one unit every fuelRefillDuration up to maxFuels, counted from stats.lastFuelTime
    /// (0 while the tank is full), and reports every second the time left to the next unit.
    /// </summary>
    public class FuelRefillManager : IRefillManager
    {
        private readonly ICarServices Services;

        private Model.Player.GamerStats stats;
        private Model.Game.Objects.Parameters parameters;
        /// <summary>
        /// A countdown to the next check, reset to one second after each check.
        /// </summary>
        private float time;

        public FuelRefillManager(ICarServices services)
        {
            Services = services;
        }

        public event Action<long> OnTimeChanged;

        public void OnGameStateSet()
        {
            stats = Services.GameStateService.GameState.stats;
            CalculateRefillIfLoaded();
        }

        public void OnSettingsSet()
        {
            parameters = Services.SettingsService.GetParameters();
            CalculateRefillIfLoaded();
        }

        public void Update(float deltaTime)
        {
            time -= deltaTime;
            if (time < 0 && IsLoaded() && IsActive())
            {
                CalculateRefillIfLoaded();
                if (IsActive() && OnTimeChanged != null)
                {
                    // Example: with a duration of 300, lastFuelTime 1000 and now 1120, the report
                    // is 180 left.
                    OnTimeChanged(parameters.fuelRefillDuration - (Services.TimeService.Time - stats.lastFuelTime));
                }
                time = 1f;
            }
        }

        private void CalculateRefillIfLoaded()
        {
            if (!IsLoaded() || !IsActive() || parameters.fuelRefillDuration <= 0) return;

            var timeDiff = Services.TimeService.Time - stats.lastFuelTime;
            // Counts the whole periods passed since the clock point. Example: 650 elapsed at 300
            // per unit gives 2 units.
            int count = (int)(timeDiff / parameters.fuelRefillDuration);
            if (count > 0)
            {
                UpdateFuels(count);
            }
        }

        private void UpdateFuels(int count)
        {
            int newFuels = Math.Min(parameters.maxFuels, stats.fuels + count);
            // The clock advances by exactly the periods used, so in the example above the leftover
            // 50 still counts toward the next unit.
            stats.lastFuelTime += count * parameters.fuelRefillDuration;
            if (newFuels >= parameters.maxFuels)
            {
                // Reaching maxFuels sets the clock to 0, which IsActive reads as no refill
                // pending.
                stats.lastFuelTime = 0;
            }
            // Only ever raises fuel. If the count already exceeds maxFuels from fuel added past
            // the limit, newFuels is lower and nothing is written.
            if (stats.fuels < newFuels)
            {
                Services.GameStateService.SetFuelsAndDispatch(newFuels);
            }
        }

        private bool IsLoaded()
        {
            return stats != null && parameters != null;
        }

        private bool IsActive()
        {
            return stats.lastFuelTime != 0;
        }
    }
}
