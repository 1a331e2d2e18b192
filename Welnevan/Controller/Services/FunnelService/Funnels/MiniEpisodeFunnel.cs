/*
 * Counts how many times in a row the player starts the same mini-episode board, keeps that count
 * in local storage, and reports it to analytics when that board is won. The record is loaded
 * lazily on first use and saved after every change. Start either raises the count for a repeated
 * board or switches to a new board with a count of zero. Win reports only for the board that was
 * started last, then resets the count.
 */
using Welnevan.Controller.Utils;
using Welnevan.Model.Services;

namespace Welnevan.Controller.Services.FunnelService.Funnels
{
    /// <summary>Counts the tries at the mini-episode board the player plays, until it is won.</summary>
    public class MiniEpisodeFunnel : IMiniEpisodeFunnel
    {
        private readonly ICarServices Services;
        private MiniEpisodeFunnelModel model;

        public MiniEpisodeFunnel(ICarServices services)
        {
            Services = services;
        }

        private MiniEpisodeFunnelModel Model
        {
            get
            {
                // Loads the stored record once; if the stored load gives null, a fresh record is
                // used instead.
                if (model == null)
                {
                    model = Services.LocalStorageService.DoesExist<MiniEpisodeFunnelModel>()
                        ? Services.LocalStorageService.Load<MiniEpisodeFunnelModel>()
                        : null;
                    if (model == null)
                    {
                        model = new MiniEpisodeFunnelModel();
                    }
                }
                return model;
            }
        }

        public void Start(int index)
        {
            // For example, Start(5) three times and then Win(5) sends a fail count of 2.
            if (Model.boardPosition == index)
            {
                Model.boardFailCount++;
            }
            else
            {
                Model.boardPosition = index;
                Model.boardFailCount = 0;
            }
            Save();
        }

        public void Win(int index)
        {
            // A win for any board other than the last started one is ignored and nothing is saved.
            if (Model.boardPosition != index)
            {
                return;
            }

            Services.AnalyticsService.DesignEvent(Model.boardFailCount, "MiniEpisodeFunnel", "Win", index.ToD4String(), Model.boardFailCount);
            Model.boardFailCount = 0;
            Save();
        }

        private void Save()
        {
            Services.LocalStorageService.Save(Model);
        }
    }
}
