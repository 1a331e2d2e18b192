/*
 * Updatable registry that tweens are added to and removed from.
 */
using Welnevan.Controller.Services.Game.Controller;

namespace Welnevan.Controller.Services.TweenService
{
    public interface ITweenService : Updatable
    {
        void Add(ITween tween);

        void Remove(ITween tween);
    }
}
