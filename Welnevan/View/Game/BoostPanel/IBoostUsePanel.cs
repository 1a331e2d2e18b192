/*
 * Destroyable panel contract shown per boost type, with an open flag and yes and no buttons
 * enabled separately.
 */
using Welnevan.Model;

namespace Welnevan.View.Game.BoostPanel {
    public interface IBoostUsePanel : Destroyable {
        bool IsOpen { get; }
        void Show(BoostType type);
        void Hide();
        void SetYesButtonState(bool enable);
        void SetNoButtonState(bool enable);
    }
}
