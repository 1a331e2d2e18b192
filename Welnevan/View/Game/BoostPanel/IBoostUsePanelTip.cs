/*
 * Boost panel tip contract that takes a boost type and can be clicked, hidden or destroyed.
 */
using Welnevan.Model;

namespace Welnevan.View.Game.BoostPanel {
    public interface IBoostUsePanelTip {
        void Clicked();
        void SetBoostType(BoostType type);
        void Destroy();
        void Hide();
    }
}
