/*
 * Entry point for playing games. It has one start call for each GameType value (default, happening
 * and mini-episode), and SetMode switches the current GameType. Retry, continue, quit, seed reset
 * and section-finished calls match members of IPlayManager and IComplexPlayManager.
 */
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.PlayService
{
	public interface IPlayService
	{
		int Position { get; }
		GameType GameType { get; }

		void StartFirstGame();
		void StartGame(Board board, System.Action onFail);
		void StartHappeningGame(Board board, System.Action onFail);
		void StartMiniEpisodeGame(Board board, System.Action onFail);
		void RetryIfCan(System.Action onFail);
		void ContinueGame();
		void OnGameQuit();
		void ResetSeed(int boardId);
		void OnSectionFinished();
		void SetMode(GameType gameType);
	}
}
