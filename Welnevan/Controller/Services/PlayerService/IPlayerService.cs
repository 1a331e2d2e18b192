/*
 * Exposes the Player model and country detector, replaces the avatar from a URL, and declares an
 * avatar-change event carrying a string.
 */
using System;
using Welnevan.Model.Player;

namespace Welnevan.Controller.Services.PlayerService
{
	public interface IPlayerService
	{
		Player Player { get; }
		ICountryDetector CountryDetector { get; }
		void ReplaceAvatar(string url);
		event Action<string> OnAvatarChanged;
	}
}
