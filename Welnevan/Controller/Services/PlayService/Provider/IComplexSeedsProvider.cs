/*
 * Picks seed strings for a multi-section game from a main board: the first, the next from moves
 * used, and the last from moves left plus an int array.
 */
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.PlayService.Provider
{
	public interface IComplexSeedsProvider
	{
		string ChooseFirst(Board mainBoard);
		string ChooseNext(Board mainBoard, int boardId, int movesUsed);
		string ChooseLast(Board mainBoard, int boardId, int movesLeft, int[] gamesRequiredToChangeSeed);
	}
}
