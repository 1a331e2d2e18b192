/*
 * Developer button that logs out of Facebook and then polls on every ticker tick until the service
 * reports the user logged out. After that it announces the change and clears the stored player id.
 */
using Welnevan.Model.Player;
using UnityEngine;

namespace Welnevan.Controller.Services.DevService
{
	public class FacebookLogoutButton: IDevButton
	{
		private readonly ICarServices Services;
		/// <summary>
		/// Set while polling, so repeated presses do not register the check twice.
		/// </summary>
		private bool inProgress = false;

		public FacebookLogoutButton(ICarServices services)
		{
			Services = services;
		}

		public void Action()
		{
			if (Services.FacebookService.IsLoggedIn && !inProgress)
			{
				Services.FacebookService.LogOut();
				Services.TickerService.AddAction(IsLoggedIn);
				inProgress = true;
			}
		}

		private void IsLoggedIn()
		{
			if (Services.FacebookService.IsLoggedIn)
			{
				Logger.Log(this, "Still logged in");
				return;
			}
			inProgress = false;
			Services.EventService.SocialConnectionChange(false);
			Services.PlayerPrefsService.SaveString("playerId", string.Empty);
			// Unregistering ends the polling once logout is confirmed.
			Services.TickerService.RemoveAction(IsLoggedIn);
			Logger.Log(this, "Successfully logout");
		}

		public string Title()
		{
			return "FacebookLogout";
		}
	}
}
