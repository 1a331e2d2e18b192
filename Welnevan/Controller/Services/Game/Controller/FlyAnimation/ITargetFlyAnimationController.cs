/*
 * Declares a Destroyable animation entry point taking one Point.
 */
using Welnevan.Controller.Utils;
using Welnevan.View;

namespace Welnevan.Controller.Services.Game.Controller.FlyAnimation
{
    public interface ITargetFlyAnimationController:Destroyable
    {
        void Animate(Point position);
    }
}
