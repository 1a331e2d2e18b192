/*
 * Declares an Updatable facade grouping a timed-event manager of FreeBoost, a player and an active
 * manager, with methods to refresh, get and buy a FreeBoost.
 */
using Welnevan.Controller.Services.Game.Controller;
using Welnevan.Controller.Services.TimedEventService;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.FreeBoostService
{
    public interface IFreeBoostService:Updatable
    {
        ITimedEventManager<FreeBoost> Manager { get; }
        IFreeBoostPlayer Player { get; }
        IFreeBoostActiveManager ActiveManager { get; }
        void Refresh();
        FreeBoost GetFreeBoost();
        void Buy(FreeBoost freeBoost);
        void OnProlongShown();
    }
}
