/*
 * The megaboost feature as callers see it: the running event, its level player, the boosts made
 * mega now, buying an extension, marking the intro and offer seen, and a per-frame update.
 */
using Welnevan.Controller.Services.FreeBoostService;
using Welnevan.Controller.Services.Game.Controller;
using Welnevan.Controller.Services.TimedEventService;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.MegaBoostService
{
    public interface IMegaBoostService : Updatable
    {
        ITimedEventManager<Megaboost> Manager { get; }
        IFreeBoostPlayer Player { get; }
        IFreeBoostActiveManager ActiveManager { get; }
        void Refresh();
        Megaboost GetMegaboost();
        void Buy(Megaboost megaboost);
        void OnProposeShowed();
        void OnIntro();
    }
}
