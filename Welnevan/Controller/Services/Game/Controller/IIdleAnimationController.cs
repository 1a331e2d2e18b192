/*
 * Declares an Updatable, Destroyable controller that adds only Refresh.
 */
using Welnevan.View;

namespace Welnevan.Controller.Services.Game.Controller
{
    public interface IIdleAnimationController : Updatable, Destroyable
    {
        void Refresh();
    }
}
