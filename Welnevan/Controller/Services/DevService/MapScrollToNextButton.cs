/*
 * Developer button that calls the map service's NextClicked when pressed.
 */
using Welnevan.Controller.Services.Game;

namespace Welnevan.Controller.Services.DevService
{
	public class MapScrollToNextButton : IDevButton
	{
		private readonly ICarServices services;

		public MapScrollToNextButton(ICarServices services)
		{
			this.services = services;
		}

		public void Action()
		{
			services.MapService.NextClicked();
		}

		public string Title()
		{
			return "MapScrollToNext";
		}
	}
}
