/*
 * Holds the local Player, built at construction from the player id and avatar url in player prefs,
 * and owns the country detector. Connecting socially copies the Facebook player id and saves it.
 * Disconnecting clears the id and deletes both saved keys. ReplaceAvatar saves the new url and
 * notifies OnAvatarChanged listeners.
 */
using Welnevan.Controller.Services.EventService;
using Welnevan.Model.Player;
using System;

namespace Welnevan.Controller.Services.PlayerService
{
    public class PlayerService : IPlayerService
    {
		private readonly ICarServices Services;
		
		public event Action<string> OnAvatarChanged;
		public Welnevan.Model.Player.Player Player { get; private set; }
		public ICountryDetector CountryDetector { get; private set; }

		public PlayerService(ICarServices services)
		{
			Services = services;
			CountryDetector = new CountryDetector(Services);

			Services.EventService.AddListener<SocialConnectionChangeEvent>(OnConnectionChange);

			var name = Services.PlayerPrefsService.GetString("playerId");
			// A null from player prefs becomes an empty string.
			Player = new Welnevan.Model.Player.Player(name != null ? name : "");
			Player.url = Services.PlayerPrefsService.GetString("playerAvatar");
		}

		public void ReplaceAvatar(string url)
		{
			Player.url = url;
			Services.PlayerPrefsService.SaveString("playerAvatar", Player.url);
			if (OnAvatarChanged != null) { OnAvatarChanged(url); }
		}

		private void OnConnectionChange(SocialConnectionChangeEvent e)
		{
			if (e.connected) {
				Player.PlayerId = Services.FacebookService.PlayerId;
				Services.PlayerPrefsService.SaveString("playerId", Player.PlayerId);
			} else {
				// Player.url stays set in memory; only its saved copy is deleted, so it is gone
				// after the next construction.
				Player.PlayerId = "";
				Services.PlayerPrefsService.DeleteKey("playerId");
				Services.PlayerPrefsService.DeleteKey("playerAvatar");
			}
		}
	}
}
