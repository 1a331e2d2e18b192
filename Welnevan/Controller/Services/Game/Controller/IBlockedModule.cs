/*
 * Declares a per-Point blocked query plus enabling all, enabling only one Point, or blocking all.
 */
using Welnevan.Controller.Utils;

namespace Welnevan.Controller.Services.Game.Controller
{
    public interface IBlockedModule
    {
        bool IsBlocked(Point position);
        void EnableAll();
        void EnableOnly(Point arrow);
        void BlockAll();
    }
}
