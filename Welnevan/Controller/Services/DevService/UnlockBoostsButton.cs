/*
 * Developer button that unlocks the CLEAN, REWIND and POLICE boosts once both game state and
 * settings are loaded.
 */
using Welnevan.Model;
using UnityEngine;

namespace Welnevan.Controller.Services.DevService
{
	public class UnlockBoostsButton : IDevButton
    {
        private readonly ICarServices Services;

        public UnlockBoostsButton(ICarServices services)
        {
            this.Services = services;
        }

        public void Action()
        {
			if (Services.GameStateService.GameState != null && Services.SettingsService.Content != null)
			{
				// Each boost is unlocked only while it is still locked, so a second press makes no
				// Unlock calls.
				if (Services.UnlockService.IsLocked(BoostType.CLEAN))
				{
					Services.UnlockService.Unlock(BoostType.CLEAN);
				}

				if (Services.UnlockService.IsLocked(BoostType.REWIND))
				{
					Services.UnlockService.Unlock(BoostType.REWIND);
				}

				if (Services.UnlockService.IsLocked(BoostType.POLICE))
				{
					Services.UnlockService.Unlock(BoostType.POLICE);
				}
			}
        }

        public string Title()
        {
            return "UnlockBoosts";
		}
	}
}
