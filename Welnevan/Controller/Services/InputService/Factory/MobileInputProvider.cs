/*
 * Gives access to Unity's touch input for the first touch only. TouchPosition and IsTouchPhase
 * need at least one active touch, which callers check first with IsAnyTouch.
 */
using UnityEngine;

namespace Welnevan.Controller.Services.InputService.Factory
{
    public class MobileInputProvider: IMobileInputProvider
    {
        public Vector2 TouchPosition
        {
            get
            {
                return Input.GetTouch(0).position;
            }
        }

        public bool IsAnyTouch()
        {
            return Input.touchCount > 0;
        }

        public bool IsTouchPhase(TouchPhase phase)
        {
            return Input.GetTouch(0).phase == phase;
        }
    }
}
