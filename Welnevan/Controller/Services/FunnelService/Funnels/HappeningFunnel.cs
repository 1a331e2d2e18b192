/*
 * Keeps an id and a fail count in a model loaded from local storage on first use, or created
 * empty, and saves it after each change. Start counts each later start of the same happening as a
 * failure, Win reports the count and clears it, and Conquered reports and resets for that
 * happening.
 */
using Welnevan.Model.Game.Objects;
using Welnevan.Model.Services;

namespace Welnevan.Controller.Services.FunnelService.Funnels
{
    /// <summary>Counts the tries at the current happening (event) until its board is won and the happening conquered.</summary>
    public class HappeningFunnel : IHappeningFunnel
    {
        private readonly ICarServices Services;
        private HappenningFunnelModel model;

        public HappeningFunnel(ICarServices services)
        {
            Services = services;
        }

        private HappenningFunnelModel Model
        {
            get
            {
                if (model == null)
                {
                    // A stored entry that loads as null is replaced by a fresh model, just like a
                    // missing one.
                    model = Services.LocalStorageService.DoesExist<HappenningFunnelModel>()
                        ? Services.LocalStorageService.Load<HappenningFunnelModel>()
                        : null;
                    if (model == null)
                    {
                        model = new HappenningFunnelModel();
                    }
                }
                return model;
            }
        }

        public void Start(Happening happening)
        {
            if (happening == null)
            {
                return;
            }

            // The first start of a happening only records its id with 0 failures; each further
            // start adds one. Example: three starts followed by Win report 2.
            if (Model.id == happening.Id)
            {
                Model.failCount++;
            }
            else
            {
                Model.id = happening.Id;
                Model.failCount = 0;
            }
            Save();
        }

        public void Win()
        {
            Services.AnalyticsService.DesignEvent(Model.failCount, "HappeningFunnel", "Win", Model.id, Model.failCount);
            // The id is kept, so a later Start of the same happening counts from 1 instead of
            // starting afresh.
            Model.failCount = 0;
            Save();
        }

        public void Conquered(Happening happening)
        {
            if (happening == null)
            {
                return;
            }

            Services.AnalyticsService.DesignEvent("HappeningFunnel", "Conquered", happening.Id);
            // Recording the id makes a later Start of this happening count as a repeat.
            Model.id = happening.Id;
            Model.failCount = 0;
            Save();
        }

        private void Save()
        {
            Services.LocalStorageService.Save(Model);
        }
    }
}
