/*
 * Adds per-section logging for multi-board games on top of the default level logging. Each section
 * start and each completion goes to an analytics design event keyed by position and section index,
 * and to the data store's section record.
 */
using Welnevan.Controller.Utils;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.PlayService
{
    public class ComplexPlayManagerLogger : DefaultPlayManagerLogger, IComplexPlayManagerLogger
    {
        public ComplexPlayManagerLogger(ICarServices services) : base(services)
        {
        }

        public void OnSectionCompleted(int position, int movesUsed, string seed, int index)
        {
            var history = Services.GameService.Model.HistoryModel;
            
            // The event id joins the position string, "_" and the section index; whether boosts
            // were used picks the tag.
            Services.AnalyticsService.DesignEvent(movesUsed, "MovesPerSection", position.ToD4String() + "_" + index, seed, history.BoostUsed ? "Boosts" : "Regular", movesUsed);
            Services.DataStoreService.GameHelper.Section(index, movesUsed, history.BoostUsed ? "complete:boosts:" + seed : "complete:regular:" + seed);
        }

        public void OnSectionStarted(int position, int index)
        {
            Services.AnalyticsService.DesignEvent("SectionStarted", position.ToD4String(), index);
            Services.DataStoreService.GameHelper.Section(index, 0, "start");
        }

        protected override void OnStart(Board board)
        {
            // Section 0 is logged before the base class opens the level funnel.
            OnSectionStarted(board.position, 0);
            base.OnStart(board);
        }

        public override void Finish(Board board)
        {
            base.Finish(board);
            if (Services.GameService.Model.TargetController.IsComplete())
            {
                // The last section is reported only on a win, under index board.boards.Count,
                // which is the final slot the manager uses.
                OnSectionCompleted(board.position, Services.GameService.Model.HistoryModel.MovesUsed, Services.GameService.Seeds.Board, board.boards.Count);
            }
        }
    }
}
