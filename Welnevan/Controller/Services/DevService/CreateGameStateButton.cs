/*
 * Developer button that passes a newly constructed, default GameState to the local storage
 * service's Save.
 */
using Welnevan.Model.Player;

namespace Welnevan.Controller.Services.DevService
{
	public class CreateGameStateButton : IDevButton
	{
		private readonly ICarServices Services;

		public CreateGameStateButton(ICarServices services)
		{
            this.Services = services;
        }

        public void Action()
        {
			this.Services.LocalStorageService.Save(new GameState());
        }

        public string Title()
        {
            return "CreateGameState";
		}
	}
}
