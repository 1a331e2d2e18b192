/*
 * Developer button that overwrites the current player's PlayerId with a fixed test id.
 */
using Welnevan.Model.Player;

namespace Welnevan.Controller.Services.DevService
{
	public class UnlockSynchronization : IDevButton
	{
		private readonly ICarServices Services;

		public UnlockSynchronization(ICarServices services)
		{
			Services = services;
		}

		public void Action()
		{
			Services.PlayerService.Player.PlayerId = "testplayer000001";
		}

		public string Title()
		{
			return "UnlockSynchronization";
		}
	}
}
