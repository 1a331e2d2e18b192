/*
 * Base flow shared by every play manager. Start stores the board, logs the attempt and checks the
 * resource. If there is enough, Run destroys any active game, shows the loader and calls
 * RetryAfterDelay after startDelay; otherwise the no-resource popup receives Run and onFail.
 * RetryAfterDelay builds and shows the view, spends the resource, lets the subclass start the game
 * with EndGame as its end callback, and then logs the start. EndGame logs the finish and queues
 * the won or lost task, chosen by whether the target is complete.
 */
using Welnevan.Controller.Services.TaskService;
using Welnevan.Model.Game.Objects;
using Welnevan.View;

namespace Welnevan.Controller.Services.PlayService
{
    public abstract class LoggingPlayManager
    {
        /// <summary>
        /// Seconds between showing the loader and building the game.
        /// </summary>
        public const float startDelay = 0.1f;
        /// <summary>
        /// Seconds between logging a continue offer and opening the buy-continues popup.
        /// </summary>
        public const float continueDelay = 1.33f;
        
        protected readonly ICarServices Services;

        public IPlayManagerLogger PlayManagerLogger;
        public IResourceController ResourceController;
        /// <summary>
        /// Set by Start or StartImmediate; the other members read it, so one of those must run
        /// first.
        /// </summary>
        public Board Board;

        public int Position
        {
            get
            {
                // Returns 0 before any board has been set.
                return Board == null ? 0 : Board.position;
            }
        }

        protected LoggingPlayManager(ICarServices services, IPlayManagerLogger logger, IResourceController resourceController)
        {
            Services = services;
            PlayManagerLogger = logger;
            ResourceController = resourceController;
        }

        protected abstract ITask GetWonTask();
        protected abstract ITask GetLostTask();
        protected abstract IGameView CreateGameView();
        protected abstract void StartGame(IGameView gameView, System.Action onGameEnded);

        public void Start(Board board, System.Action onFail)
        {
            Board = board;
            PlayManagerLogger.TryToStart(Board);

            RunIfCan(onFail);
        }

        public virtual void StartImmediate(Board board)
        {
            Board = board;
            PlayManagerLogger.TryToStart(Board);

            // Skips the resource check, the loader and the delay, but RetryAfterDelay still spends
            // the resource.
            RetryAfterDelay(null);
        }

        public void ContinueGame()
        {
            PlayManagerLogger.ContinueShow(Board);
            Services.TweenService.Delay(continueDelay, t => Services.PopupService.ShowBuyContinuesPopup());
        }

        public void OnGameQuit()
        {
            PlayManagerLogger.End(Board);
            ResourceController.OnGameQuit();
        }

        public void EndGame()
        {
            PlayManagerLogger.Finish(Board);
            // The task is chosen after Finish logging, from the target state at that moment.
            Services.TaskService.Enqueue(Services.GameService.Model.TargetController.IsComplete() ? GetWonTask() : GetLostTask());
        }

        public void RunIfCan(System.Action onFail)
        {
            if (ResourceController.HasEnough())
            {
                // Start analytics use the first parameter set's max lives and start coins.
                Services.AnalyticsService.Helper.GameStart(Services.SettingsService.Content.Parameters[0].maxLifes, Services.SettingsService.Content.Parameters[0].startCoins, Board);
                Run();
            }
            else
            {
                // Run also serves as the success callback, so getting the resource starts the game
                // the usual way.
                ResourceController.ShowNoResource(Run, onFail);
            }
        }

        protected void Run()
        {
            // Any running game is torn down before the loader shows.
            Services.GameService.DestroyActiveGame();

            Services.PopupService.ShowGameLoader();
            Services.TweenService.Delay(startDelay, RetryAfterDelay);
        }

        /// <summary>
        /// The tween argument is not used here; StartImmediate passes null.
        /// </summary>
        protected virtual void RetryAfterDelay(TweenService.ITween tw)
        {
            var gameView = CreateGameView();
            gameView.Show();
            // The resource is spent only after the view exists and before the game starts.
            ResourceController.Use();
            StartGame(gameView, EndGame);
            PlayManagerLogger.Start(Board);
        }
    }
}
