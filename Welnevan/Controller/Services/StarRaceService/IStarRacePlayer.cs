/*
 * Plays the next item through one parameterless call.
 */
namespace Welnevan.Controller.Services.StarRaceService
{
	public interface IStarRacePlayer
	{
		void PlayNext();
	}
}
