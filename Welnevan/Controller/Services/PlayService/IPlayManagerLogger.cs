/*
 * Logging hooks for a board's lifecycle, each given the Board: start attempt, start, finish, end
 * and continue shown.
 */
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.PlayService
{
	public interface IPlayManagerLogger
	{
		void TryToStart(Board board);
		void Start(Board board);
		void Finish(Board board);
		void End(Board board);
		void ContinueShow(Board board);
	}
}
