/*
 * Adds section start and completion logging to the play-manager logger, each with a position and
 * section index.
 */
namespace Welnevan.Controller.Services.PlayService
{
	public interface IComplexPlayManagerLogger : IPlayManagerLogger
	{
		void OnSectionCompleted(int position, int movesUsed, string seed, int index);
		void OnSectionStarted(int position, int index);
	}
}
