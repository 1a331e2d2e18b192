/*
 * Updatable spin root exposing the free-spin manager and reward provider, with CanBuy and Buy for
 * buying spins.
 */
using Welnevan.Controller.Services.Game.Controller;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.SpinService
{
    public interface ISpinService : Updatable
    {
        IFreeSpinManager FreeSpinManager { get; }
        ISpinRewardProvider RewardProvider { get; }

        bool CanBuy();
        void Buy();
    }
}
