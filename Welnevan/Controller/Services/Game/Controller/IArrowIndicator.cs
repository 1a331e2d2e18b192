/*
 * Declares showing a hit marker at a Point and hiding it.
 */
using Welnevan.Controller.Utils;

namespace Welnevan.Controller.Services.Game.Controller
{
    public interface IArrowIndicator
    {
        void ShowHit(Point point);
        void HideHit();
    }
}
