/*
 * Declares a disposable animator whose Init and Animate return an ITrailAnimator, so calls can be
 * chained, and whose completion callback receives an ITrailAnimator.
 */
using System;
using Welnevan.Controller.Services.Game.View;
using UnityEngine;

namespace Welnevan.Controller.Services.Game.Controller.FlyAnimation
{
    public interface ITrailAnimator : IDisposable
    {
        ITrailAnimator Init(IBoardView view);
        ITrailAnimator Animate(string color, Vector2 scale, Vector2 start, Vector2 end, Action<ITrailAnimator> onComplete);
    }
}
