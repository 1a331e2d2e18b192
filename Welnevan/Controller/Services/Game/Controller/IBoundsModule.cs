/*
 * Declares one query for whether a Point lies outside the bounds.
 */
using Welnevan.Controller.Utils;

namespace Welnevan.Controller.Services.Game.Controller
{
    public interface IBoundsModule
    {
        bool IsOutOfBounds(Point position);
    }
}
