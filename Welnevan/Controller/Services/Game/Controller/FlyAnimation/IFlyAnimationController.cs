/*
 * Combines a target animation at a Point with a car animation at a Vector2 that takes a color and
 * a completion callback.
 */
using System;
using Welnevan.Controller.Utils;
using Welnevan.View;
using UnityEngine;

namespace Welnevan.Controller.Services.Game.Controller.FlyAnimation
{
    public interface IFlyAnimationController : Destroyable
    {
        void AnimateTarget(Point position);
        void AnimateCar(Vector2 position, string color, Action onComplete);
    }
}
