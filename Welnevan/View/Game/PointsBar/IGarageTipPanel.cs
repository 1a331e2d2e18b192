/*
 * Declares a tip panel that only handles a click and its own destruction.
 */
namespace Welnevan.View.Game.PointsBar
{
    public interface IGarageTipPanel
    {
        void Clicked();
        void Destroy();
    }
}
