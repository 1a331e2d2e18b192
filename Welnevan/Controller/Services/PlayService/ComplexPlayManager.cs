/*
 * Runs a game made of several boards played one after another as sections. StartGame picks the
 * first seed. It records the main board's id and then the id of each board listed in Board.boards,
 * and hands the whole board list to the game service. Each time a section ends, OnSectionFinished
 * advances index, asks SeedsProvider for the next board's seed and reports the finished and the
 * newly started section to ComplexLogger. Lives are spent per start, and the won task gets a
 * rating of 0.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.PlayService.Provider;
using Welnevan.Controller.Services.TaskService;
using Welnevan.Controller.Utils.Pool;
using Welnevan.Model.Game.Objects;
using Welnevan.View;

namespace Welnevan.Controller.Services.PlayService
{
    public class ComplexPlayManager : LoggingPlayManager, IComplexPlayManager
    {
        public IComplexPlayManagerLogger ComplexLogger;
        public IComplexSeedsProvider SeedsProvider;

        /// <summary>
        /// Holds the main board's id at slot 0 and one id per entry of Board.boards after it, so it
        /// has Board.boards.Count + 1 entries that index points into.
        /// </summary>
        public readonly List<int> BoardIds = new List<int>();
        /// <summary>
        /// Index of the section being played; StartGame resets it to 0 and OnSectionFinished
        /// advances it.
        /// </summary>
        public int index;

        public ComplexPlayManager(ICarServices services, IComplexPlayManagerLogger complexLogger) 
            : base (services, complexLogger, new LifeResourceController(services))
        {
            ComplexLogger = complexLogger;
            SeedsProvider = new ComplexSeedsProvider(Services);
        }

        public void ResetSeed(int boardId)
        {
        }

        public void OnSectionFinished()
        {
            // These values are read before the seed is replaced, so seed still names the section
            // that just ended.
            var movesLeft = Services.GameService.Model.MovesLeftController.Count;
            var seed = Services.GameService.Seeds.Board;
            var movesUsed = Services.GameService.Model.HistoryModel.MovesUsed;

            // With two extra boards, the first finish makes index 1 and uses ChooseNext with
            // BoardIds[1]. The second finish makes index 2, equal to the count, and uses
            // ChooseLast with BoardIds[2], the final board.
            if (++index >= Board.boards.Count)
            {
                Services.GameService.Seeds.Board = SeedsProvider.ChooseLast(Board, BoardIds[index], movesLeft, Board.gamesRequiredToChangeSeed);
            }
            else
            {
                Services.GameService.Seeds.Board = SeedsProvider.ChooseNext(Board, BoardIds[index], movesUsed);
            }

            // Logs the new section under index first, then the finished one under index - 1 with
            // its moves and old seed.
            ComplexLogger.OnSectionStarted(Board.position, index);
            ComplexLogger.OnSectionCompleted(Board.position, movesUsed, seed, index - 1);
        }

        protected override void StartGame(IGameView gameView, System.Action onGameEnded)
        {
            SetSeeds();
            index = 0;

            BoardIds.Clear();
            BoardIds.Add(Board.Id);

            // Built in the same order as BoardIds, main board first, so a position in this list
            // matches index.
            var boards = new List<Board> { Board };

            Board.boards.ForEach(position =>
            {
                var nextBoard = Services.SettingsService.BoardProvider.GetBoard(position);
                BoardIds.Add(nextBoard.Id);
                boards.Add(nextBoard);
            });

            // EndGame, which the base class passes in as onGameEnded, and ContinueGame become the
            // game service's callbacks.
            Services.GameService.StartComplexGame(gameView, boards, onGameEnded, ContinueGame);
        }

        protected override ITask GetLostTask()
        {
            return Pool<GameLostTask>.Create().Init(Services, Board.position);
        }

        protected override ITask GetWonTask()
        {
            return Pool<GameWonTask>.Create().Init(Services, Board.Id, Board.position, Services.GameService.Model.ScoreController.Score, 0);
        }

        protected override IGameView CreateGameView()
        {
            return Services.ViewService.ShowGame(Services.EpisodeService.GetBackground(Board.position));
        }

        private void SetSeeds()
        {
            Services.GameService.Seeds.Board = SeedsProvider.ChooseFirst(Board);
            // The car seed is the current millisecond, 0 to 999, and the seed type is set to Hard
            // for every complex game.
            Services.GameService.Seeds.Car = System.DateTime.Now.Millisecond;
            Services.GameService.Seeds.Type = Game.Model.SeedType.Hard;
        }
    }
}
