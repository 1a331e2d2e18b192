/*
 * The megaboost timed-event manager; when the base asks for a refresh, it passes this to the
 * megaboost service, which reruns its activator.
 */
using Welnevan.Controller.Services.TimedEventService;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.MegaBoostService
{
    public class MegaboostManager : TimedEventManager<Megaboost>
    {
        public MegaboostManager(ICarServices services) : base(services)
        {
        }

        protected override void Refresh()
        {
            Services.MegaBoostService.Refresh();
        }
    }
}
