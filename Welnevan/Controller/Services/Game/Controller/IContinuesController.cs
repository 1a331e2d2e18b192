/*
 * Declares continue-pack state and actions: a settable buy flag, index and paid index, getters for
 * regular and extended packs, buying a pack, and adding moves.
 */
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.Game.Controller
{
    public interface IContinuesController
    {
        bool CanBuyContinuesPack { get; set; }
        int Index { get; set; }
        int PaidIndex { get; set; }
        ContinuesPack GetContinuesPack();
        ExtendedContinuesPack GetExtendedContinuesPack();
        void BuyContinuesPack(ContinuesPack pack);
        void AddMoves();
    }
}
