/*
 * Touch input queries: whether any touch exists, whether it is in a given phase, and its position.
 */
using UnityEngine;

namespace Welnevan.Controller.Services.InputService.Factory
{
    public interface IMobileInputProvider
    {
        bool IsAnyTouch();

        bool IsTouchPhase(TouchPhase phase);

        Vector2 TouchPosition { get; }
    }
}
