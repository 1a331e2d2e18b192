/*
 * Declares a tip panel that takes clicks by boost type and place, and can hide and be destroyed.
 */
using Welnevan.Model;

namespace Welnevan.View.Game.BoostPanel
{
    public interface IBoostTipPanel
    {
        void Clicked(BoostType type, int place);
        void Hide();
        void Destroy();
    }
}
