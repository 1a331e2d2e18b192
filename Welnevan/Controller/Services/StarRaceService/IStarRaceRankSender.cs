/*
 * Sends through SendIfCan when allowed; Stop takes no arguments.
 */
namespace Welnevan.Controller.Services.StarRaceService
{
	public interface IStarRaceRankSender
	{
		void Stop();
		void SendIfCan();
	}
}
