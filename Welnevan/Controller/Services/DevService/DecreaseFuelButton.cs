/*
 * Dev-panel action that lowers fuel by one through the game state service, clamped at zero so that
 * a count of 0 stays 0.
 */
using UnityEngine;

namespace Welnevan.Controller.Services.DevService
{
    public class DecreaseFuelButton : IDevButton
    {
        private readonly ICarServices Services;

        public DecreaseFuelButton(ICarServices services)
        {
            Services = services;
        }

        public void Action()
        {
            // Does nothing unless both game state and settings content are loaded.
            if (Services.GameStateService.GameState != null && Services.SettingsService.Content != null)
            {
                Services.GameStateService.SetFuelsAndDispatch(Mathf.Max(0, Services.GameStateService.GameState.stats.fuels - 1));
            }
        }

        public string Title()
        {
            return "DecreaseFuel";
        }
    }
}
