/*
 * Base for single-board play managers. Before each game it asks its SeedsProvider for seeds,
 * giving it the board, the current millisecond and whether the subclass reports the board as
 * conquered. It copies the result into the game service and starts one game. ResetSeed goes
 * straight to the provider.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.PlayService.Provider;
using Welnevan.Model.Game.Objects;
using Welnevan.View;

namespace Welnevan.Controller.Services.PlayService
{
    public abstract class PlayManager : LoggingPlayManager, IPlayManager
    {
        public ISeedsProvider SeedsProvider;

        protected abstract bool IsConquered();

        protected PlayManager(ICarServices services, IPlayManagerLogger logger, IResourceController resourceController)
            : base(services, logger, resourceController)
        {
            SeedsProvider = new SeedsProvider(Services.LocalStorageService, Services.RatingService);
        }

        public void ResetSeed(int boardId)
        {
            SeedsProvider.ResetSeed(boardId);
        }

        public void OnSectionFinished(int movesLeft)
        {
            // Section reports belong only to multi-board games; PlayService sends them straight to
            // ComplexPlayManager.
            throw new System.NotSupportedException();
        }

        protected override void StartGame(IGameView gameView, System.Action onGameEnded)
        {
            // Seeds must be in place before the game service builds the board.
            SetSeeds();
            Services.GameService.StartGame(gameView, Board, onGameEnded, ContinueGame);
        }

        private void SetSeeds()
        {
            // The millisecond, 0 to 999, is taken when the game starts.
            IGameSeedsModel availableSeeds = SeedsProvider.GetAvailableSeeds(Board, System.DateTime.Now.Millisecond, IsConquered());
            Services.GameService.Seeds.Board = availableSeeds.Board;
            Services.GameService.Seeds.BoardRating = availableSeeds.BoardRating;
            Services.GameService.Seeds.Car = availableSeeds.Car;
            Services.GameService.Seeds.Type = availableSeeds.Type;
        }
    }
}
