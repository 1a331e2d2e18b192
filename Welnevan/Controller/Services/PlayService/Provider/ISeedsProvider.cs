/*
 * Returns a seeds model for a board from a caller-supplied random int and a conquered flag, and
 * resets a board's seed by id.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.PlayService.Provider
{
	public interface ISeedsProvider
	{
		IGameSeedsModel GetAvailableSeeds(Board board, int random, bool isBoardConquered);
		void ResetSeed(int boardId);
	}
}
