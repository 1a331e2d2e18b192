/*
 * Declares left mouse button release, hold and hit queries plus the mouse position.
 */
using UnityEngine;

namespace Welnevan.Controller.Services.Game.Controller
{
    public interface IWebInputProvider
    {
        bool IsLeftReleased();
        bool IsLeftHeldDown();
        bool IsLeftHit();
        Vector2 MousePosition { get; }
    }
}
