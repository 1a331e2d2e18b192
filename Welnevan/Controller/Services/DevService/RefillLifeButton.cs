/*
 * Dev-panel action that makes a life refill due at once by setting lastRefillTime one full refill
 * duration before the current service time.
 */
using UnityEngine;

namespace Welnevan.Controller.Services.DevService
{
    public class RefillLifeButton: IDevButton
    {
        private readonly ICarServices Services;

        public RefillLifeButton(ICarServices services)
        {
            Services = services;
        }

        public void Action()
        {
            if (Services.GameStateService.GameState != null && Services.SettingsService.Content != null)
            {
                // Sets the field directly on the stats object, with no dispatch call, unlike the
                // fuel and life buttons.
                Services.GameStateService.GameState.stats.lastRefillTime =
                    Services.TimeService.Time - Services.SettingsService.GetParameters().refillDuration;
            }
        }

        public string Title()
        {
            return "RefillLife";
        }
    }
}
