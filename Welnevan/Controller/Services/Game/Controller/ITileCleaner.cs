/*
 * Declares Init and a per-Point Clean whose score flag defaults to true.
 */
using Welnevan.Controller.Utils;

namespace Welnevan.Controller.Services.Game.Controller
{
    public interface ITileCleaner
    {
        void Init();
        void Clean(Point position, bool addScore = true);
    }
}
