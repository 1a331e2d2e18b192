/*
 * Declares a car ribbon animator that is initialised with a sprite factory. It shows, spawns,
 * hides and replaces cars, and plays a default animation. It plays a rush over a stack of strings
 * with a per-turn callback, and raises an event when a car-in-frame clip completes.
 */
using Welnevan.Controller.Services.SpriteFactoryService;
using Welnevan.Model.Game.Objects;
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Welnevan.View.Game.RibbonAnimator
{
    public interface IRibbonAnimator
    {
        event Action CarInFrameClipCompleted;
        Vector2 Position { get; }
        void Init(ISpriteFactoryService spriteFactoryService);
        void ShowCar(Car resource);
        void PlayDefaultAnimation(string resource);
        void SpawnCar();
        void HideCar();
        void ReplaceCar(Car car);
        void PlayRush(Stack<string> cars, Action onRushTurn);
    }
}
