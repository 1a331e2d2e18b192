/*
 * Shared logging for a game's lifecycle. TryToStart runs on each start attempt, Start after the
 * game is built, Finish when the game ends, End when the player quits, and ContinueShow when
 * continues are offered. Analytics design events and data store records read the live game model
 * and current seeds at the moment each method is called.
 */
using Welnevan.Controller.Services.AnalyticsService;
using Welnevan.Controller.Utils;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.PlayService
{
    public abstract class PlayManagerLogger : IPlayManagerLogger
    {
        protected readonly ICarServices Services;

        protected abstract void OnStart(Board board);

        protected PlayManagerLogger(ICarServices services)
        {
            Services = services;
        }

        public void TryToStart(Board board)
        {
            Services.AnalyticsService.DesignEvent(GaEvent.LevelStarted.ToString(), board.position.ToD4String());
        }

        public void Start(Board board)
        {
            // The subclass's start logging runs first, then the level start record and the goal
            // type looked up by the target id.
            OnStart(board);
            Services.DataStoreService.GameHelper.Level("start", board.position);
            Services.DataStoreService.GameHelper.Board("goal", Services.SettingsService.FindTarget(board.BoardData.Target.Id).type);
        }

        public virtual void Finish(Board board)
        {
            // The difficulty event carries the finish move count, the board seed and whether the
            // target was completed.
            Services.AnalyticsService.DesignEvent(Services.GameService.Model.MovesLeftController.FinishCount, GaEvent.Difficulty.ToString(), board.position.ToD4String(),
                Services.GameService.Seeds.Board, Services.GameService.Model.TargetController.IsComplete());
            Services.AnalyticsService.DesignEvent(GaEvent.LevelStars.ToString(), board.position.ToD4String(), Services.GameService.Model.StarController.StarCount);

            // The extra boost count is logged once, then one event per boost in the history list.
            Services.AnalyticsService.DesignEvent(Services.GameService.Model.HistoryModel.ExtraBoostsUsed, GaEvent.ExtraBoostUsed, board.position,
                Services.GameService.Model.HistoryModel.ExtraBoostsUsed);
            foreach (var boost in Services.GameService.Model.HistoryModel.ExtraBoostList)
            {
                Services.AnalyticsService.DesignEvent(GaEvent.ExtraBoostType, board.position, boost.ToString());
            }
        }

        public void End(Board board)
        {
            Services.DataStoreService.GameHelper.Stars(Services.GameService.Model.StarController.StarCount);
            Services.DataStoreService.GameHelper.Score(Services.GameService.Model.ScoreController.Score);

            // Progress values are whole percentages from the helper methods below.
            Services.DataStoreService.GameHelper.Target("process", GetPercentageForTarget());
            Services.DataStoreService.GameHelper.SeedBoard(Services.GameService.Seeds.Type.ToString(), Services.GameService.Seeds.Board);
            Services.DataStoreService.GameHelper.SeedCar(Services.GameService.Seeds.Type.ToString(), Services.GameService.Seeds.Car);
            Services.DataStoreService.GameHelper.Level("progress", GetPercentageForBoard());
            Services.DataStoreService.GameHelper.Moves("left", Services.GameService.Model.MovesLeftController.FinishCount);

            // The outcome comes from the target state at quit time.
            Services.DataStoreService.GameHelper.Level("finish", Services.GameService.Model.TargetController.IsComplete() ? "success" : "fail", board.position);

            // Paid continues are stored only when at least one was bought.
            if (Services.GameService.Model.ContinuesController.PaidIndex > 0)
            {
                Services.DataStoreService.GameHelper.AddMoves(board.position, Services.GameService.Model.ContinuesController.PaidIndex);
            }

            Services.DataStoreService.GameHelper.ExtraBoosts(board.position, Services.GameService.Model.HistoryModel.ExtraBoostList);
        }

        public void ContinueShow(Board board)
        {
            // Runs only for unfinished targets on positions 1 to 30; moves needed comes from the
            // estimator.
            if (!Services.GameService.Model.TargetController.IsComplete() && board.position > 0 && board.position <= 30)
            {
                var continues = Services.GameService.Model.ContinuesController.PaidIndex.ToString();
                var moves = Services.GameService.Model.MovesNeededEstimator.Estimate();

                Services.DataStoreService.GameHelper.Level("movesneeded", continues, moves);
            }
        }
        
        private int GetPercentageForTarget()
        {
            // Converting to decimal keeps the fraction before scaling: 7 of 9 gives 77.7...,
            // stored as 77. Total must be nonzero, because decimal division by zero throws.
            var percentage = Services.GameService.Model.TargetController.Progress.Current / (decimal) Services.GameService.Model.TargetController.Progress.Total * 100;
            return (int) percentage;
        }

        private int GetPercentageForBoard()
        {
            // With an 8 by 8 board and 48 entries left in GameFields, (64 - 48) / 64 * 100 = 25;
            // the result is truncated to an int.
            var count = Services.GameService.Model.Dimension.x * Services.GameService.Model.Dimension.y;
            var percentage = (count - Services.GameService.Model.GameFields.Count) / (decimal) count * 100;
            return (int) percentage;
        }
    }
}
