/*
 * Declares touch queries over Unity's TouchPhase plus the current touch position.
 */
using UnityEngine;

namespace Welnevan.Controller.Services.Game.Controller
{
    public interface IMobileInputProvider
    {
        bool IsAnyTouch();
        bool IsTouchPhase(TouchPhase phase);
        Vector2 TouchPosition { get; }
    }
}
