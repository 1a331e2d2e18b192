/*
 * Dev-panel action that lowers lives by one through the game state service, clamped at zero so
 * that a count of 0 stays 0.
 */
using UnityEngine;

namespace Welnevan.Controller.Services.DevService
{
    public class DecreaseLifeButton : IDevButton
    {
        private readonly ICarServices Services;

        public DecreaseLifeButton(ICarServices services)
        {
            Services = services;
        }

        public void Action()
        {
            // Does nothing unless both game state and settings content are loaded.
            if (Services.GameStateService.GameState != null && Services.SettingsService.Content != null)
            {
                Services.GameStateService.SetLifesAndDispatch(Mathf.Max(0, Services.GameStateService.GameState.stats.lifes - 1));
            }
        }

        public string Title()
        {
            return "DecreaseLife";
        }
    }
}
