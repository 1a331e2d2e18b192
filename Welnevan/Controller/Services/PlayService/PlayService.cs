/*
 * Entry point for starting games. It builds one play manager of each kind once and reuses them.
 * Each start method sets GameType and points CurrentManager at the matching manager before
 * starting, and later retries, quits, continues and seed resets go to whichever manager is
 * current. Regular boards that have sub-boards go to the complex manager.
 */
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.PlayService
{
    public class PlayService : IPlayService
    {
        private readonly ICarServices Services;

        public IPlayManager DefaultPlayManager;
        public IPlayManager HappeningPlayManager;
        public IComplexPlayManager ComplexPlayManager;
        public IPlayManager MiniEpisodePlayManager;
        public IPlayManager CurrentManager;

        public int Position
        {
            get
            {
                // Needs a game to have been started first, because CurrentManager stays null until
                // then.
                return CurrentManager.Position;
            }
        }

        public GameType GameType { get; private set; }

        public PlayService(ICarServices services)
        {
            Services = services;
            DefaultPlayManager = new DefaultPlayManager(Services);
            HappeningPlayManager = new HappeningPlayManager(Services);
            ComplexPlayManager = new ComplexPlayManager(Services, new ComplexPlayManagerLogger(Services));
            MiniEpisodePlayManager = new MiniEpisodePlayManager(Services);
        }

        public void StartGame(Board board, System.Action onFail)
        {
            SetMode(GameType.Default);
            // A board with any entries in boards is played as a multi-section game.
            CurrentManager = IsComplex(board) ? ComplexPlayManager : DefaultPlayManager;
            CurrentManager.Start(board, onFail);

            // Counted on every call, even when Start shows the no-resource popup instead of a
            // game.
            Services.GameStateService.GameState.PlayerAnalytics.GamesCount++;
        }

        public void StartFirstGame()
        {
            // The first game destroys the map, loads board 1 and starts at once, with no resource
            // check and no games-count increment.
            Services.MapService.MapManager.Destroy();
            SetMode(GameType.Default);
            var board = Services.SettingsService.BoardProvider.GetBoard(1);
            CurrentManager = IsComplex(board) ? ComplexPlayManager : DefaultPlayManager;
            CurrentManager.StartImmediate(board);
        }

        public void StartHappeningGame(Board board, System.Action onFail)
        {
            SetMode(GameType.Happening);
            CurrentManager = HappeningPlayManager;
            CurrentManager.Start(board, onFail);
        }

        public void StartMiniEpisodeGame(Board board, System.Action onFail)
        {
            SetMode(GameType.MiniEpisode);
            CurrentManager = MiniEpisodePlayManager;
            CurrentManager.Start(board, onFail);
        }

        public void RetryIfCan(System.Action onFail)
        {
            // Reuses the current board and skips the start-attempt log that Start writes.
            CurrentManager.RunIfCan(onFail);
        }

        public void OnGameQuit()
        {
            CurrentManager.OnGameQuit();
        }

        public void ContinueGame()
        {
            CurrentManager.ContinueGame();
        }

        public void ResetSeed(int boardId)
        {
            CurrentManager.ResetSeed(boardId);
        }

        public void OnSectionFinished()
        {
            // Goes to the complex manager no matter which manager is current.
            ComplexPlayManager.OnSectionFinished();
        }

        public void SetMode(GameType gameType)
        {
            GameType = gameType;
        }

        private bool IsComplex(Board board)
        {
            return board.boards != null && board.boards.Count > 0;
        }
    }
}
