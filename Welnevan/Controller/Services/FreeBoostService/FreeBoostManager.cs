/*
 * Runs the base timed-event logic for FreeBoost. When the base calls Refresh, the request goes to
 * FreeBoostService.Refresh, which re-runs the activator.
 */
using Welnevan.Controller.Services.TimedEventService;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.FreeBoostService
{
    public class FreeBoostManager : TimedEventManager<FreeBoost>
    {
        public FreeBoostManager(ICarServices services) : base(services)
        {
        }

        protected override void Refresh()
        {
            Services.FreeBoostService.Refresh();
        }
    }
}
