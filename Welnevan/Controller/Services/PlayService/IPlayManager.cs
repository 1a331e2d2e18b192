/*
 * Runs a board: Start takes a failure callback and StartImmediate does not; it also retries,
 * quits, continues and resets a board's seed.
 */
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.PlayService
{
	public interface IPlayManager
	{
		int Position { get; }

		void Start(Board board, System.Action onFail);
		void StartImmediate(Board board);
		void RunIfCan(System.Action onFail);
		void OnGameQuit();
		void ContinueGame();
		void ResetSeed(int boardId);
	}
}
