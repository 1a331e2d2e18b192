/*
 * Declares a disposable animator that takes a board view, a sprite path, start and target
 * positions, and an arrival callback.
 */
using System;
using Welnevan.Controller.Services.Game.View;
using UnityEngine;

namespace Welnevan.Controller.Services.Game.Controller.FlyAnimation
{
    public interface IFlyAnimator : IDisposable
    {
        void Animate(IBoardView view, string spritePath, Vector2 position, Vector2 targetPosition, Action onDestinationReached);
    }
}
