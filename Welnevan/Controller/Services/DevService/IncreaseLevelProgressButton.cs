/*
 * Dev-panel action that advances the player's level by an amount fixed at construction, capped at
 * the board provider's max position, and dispatches every intermediate level in turn.
 */
using System;
using UnityEngine;

namespace Welnevan.Controller.Services.DevService
{
    public class IncreaseLevelProgressButton : IDevButton
    {
        private readonly int Value;
        private readonly ICarServices Services;

        public IncreaseLevelProgressButton(ICarServices services, int value)
        {
            Services = services;
            Value = value;
        }

        public void Action()
        {
            if (Services.GameStateService.GameState == null)
            {
                return;
            }
            // For example, with level 10, Value 5 and max 12, the cap is 12, so levels 11 and 12
            // are set.
            int maxLevel = Math.Min(Services.GameStateService.GameState.playerProgress.Level + Value,
                Services.SettingsService.BoardProvider.MaxPosition);
            int i = Services.GameStateService.GameState.playerProgress.Level;
            // The pre-increment starts at the level after the current one; if the player is
            // already at or past the cap, nothing is set.
            while (++i <= maxLevel)
            {
                Services.GameStateService.SetLevelAndDispatch(i);
            }
        }

        public string Title()
        {
            return "IncreaseLevel + " + Value;
        }
    }
}
