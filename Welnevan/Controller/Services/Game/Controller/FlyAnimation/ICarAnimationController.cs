/*
 * Declares a Destroyable animation at a Vector2 position, with a color string and a completion
 * callback.
 */
using System;
using UnityEngine;
using Destroyable = Welnevan.View.Destroyable;

namespace Welnevan.Controller.Services.Game.Controller.FlyAnimation
{
    public interface ICarAnimationController:Destroyable
    {
        void Animate(Vector2 position, string color, Action onComplete);
    }
}
