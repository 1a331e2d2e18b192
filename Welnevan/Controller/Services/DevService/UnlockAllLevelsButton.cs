/*
 * Dev-panel action that advances the player from the current level to the board provider's max
 * position, dispatching each level in turn rather than jumping straight to the end.
 */
using UnityEngine;

namespace Welnevan.Controller.Services.DevService
{
    public class UnlockAllLevelsButton: IDevButton
    {
        private readonly ICarServices Services;

        public UnlockAllLevelsButton(ICarServices services)
        {
            Services = services;
        }

        public void Action()
        {
            if (Services.GameStateService.GameState == null)
            {
                return;
            }

            int maxLevel = Services.SettingsService.BoardProvider.MaxPosition;
            int i = Services.GameStateService.GameState.playerProgress.Level;
            // For example, level 3 with max 6 sets 4, 5 and 6; at or past the max, nothing
            // changes.
            while (++i <= maxLevel)
            {
                Services.GameStateService.SetLevelAndDispatch(i);
            }

        }

        public string Title()
        {
            return "UnlockAllLevels";
        }
    }
}
