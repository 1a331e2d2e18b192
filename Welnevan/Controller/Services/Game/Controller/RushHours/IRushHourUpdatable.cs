/*
 * Declares an Updatable, Destroyable unit that reports completion.
 */
using Welnevan.View;

namespace Welnevan.Controller.Services.Game.Controller.RushHours
{
    public interface IRushHourUpdatable : Updatable, Destroyable
    {
        bool IsComplete();
    }
}
