/*
 * Tries to show a result and returns a bool.
 */
namespace Welnevan.Controller.Services.StarRaceService
{
	public interface IStarRaceResultPresenter
	{
		bool ShowResultIfPossible();
	}
}
