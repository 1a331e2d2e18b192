/*
 * Keeps the board position and its fail count in a model loaded from local storage on first use,
 * and saves it after each change. Start moves to a new position and clears the count, Failed
 * counts and reports each loss, and Conquered reports the count for the tracked position and
 * clears it. Indexes are sent to analytics through ToD4String.
 */
using Welnevan.Controller.Utils;
using Welnevan.Model.Services;

namespace Welnevan.Controller.Services.FunnelService.Funnels
{
    /// <summary>Counts the failed tries at the level the player plays, until it is conquered.</summary>
    public class LevelFunnel : ILevelFunnel
    {
        private readonly ICarServices Services;
        private LevelFunnelModel model;

        public LevelFunnel(ICarServices services)
        {
            Services = services;
        }

        public int FailCount
        {
            // Reading this loads the model from storage on first use.
            get { return Model.boardFailCount; }
        }

        private LevelFunnelModel Model
        {
            get
            {
                if (model == null)
                {
                    model = Services.LocalStorageService.DoesExist<LevelFunnelModel>()
                        ? Services.LocalStorageService.Load<LevelFunnelModel>()
                        : null;
                    if (model == null)
                    {
                        model = new LevelFunnelModel();
                    }
                }
                return model;
            }
        }

        public void Start(int index)
        {
            // Starting the tracked position again keeps its count, so repeated starts do not erase
            // failures.
            if (Model.boardPosition == index)
            {
                return;
            }

            Model.boardPosition = index;
            Model.boardFailCount = 0;
            Save();
        }

        public void Conquered(int index)
        {
            // A win at any position other than the tracked one is not reported.
            if (Model.boardPosition != index)
            {
                return;
            }

            Services.AnalyticsService.DesignEvent(Model.boardFailCount, "LevelFunnel", "Conquered", index.ToD4String(), Model.boardFailCount);
            Model.boardFailCount = 0;
            Save();
        }

        public void Failed(int index)
        {
            // A failure at a new position is counted even without a prior Start. Example: with
            // position 12 tracked at 3 fails, a failure at 13 reports 1.
            if (Model.boardPosition != index)
            {
                Model.boardPosition = index;
                Model.boardFailCount = 0;
            }

            Model.boardFailCount++;
            Services.AnalyticsService.DesignEvent(Model.boardFailCount, "LevelFunnel", "Failed", index.ToD4String(), Model.boardFailCount);
            Save();
        }

        private void Save()
        {
            Services.LocalStorageService.Save(Model);
        }
    }
}
