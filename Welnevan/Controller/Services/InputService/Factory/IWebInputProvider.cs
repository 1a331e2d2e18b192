/*
 * Left-button hit, held and released checks, plus the mouse position.
 */
using UnityEngine;


namespace Welnevan.Controller.Services.InputService.Factory
{
    public interface IWebInputProvider
    {
        bool IsLeftReleased();

        bool IsLeftHeldDown();

        bool IsLeftHit();

        Vector2 MousePosition { get; }
    }
}
