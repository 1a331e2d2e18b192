/*
 * Declares per-Point arrow checks and directions, plus an IsAnyEmpty query.
 */
using Welnevan.Controller.Utils;

namespace Welnevan.Controller.Services.Game.Controller
{
    public interface IArrowModule
    {
        int GetDirection(Point position);
        bool IsArrow(Point position);
        bool IsAnyEmpty();
    }
}
