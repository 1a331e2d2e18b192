/*
 * Wraps Unity's Input for the left mouse button, button 0: whether it went down or came up this
 * frame, whether it is held, and the cursor position in screen pixels.
 */
using UnityEngine;

namespace Welnevan.Controller.Services.InputService.Factory
{
    public class WebInputProvider : IWebInputProvider
    {
        public Vector2 MousePosition
        {
            get
            {
                return Input.mousePosition;
            }
        }

        public bool IsLeftReleased()
        {
            return Input.GetMouseButtonUp(0);
        }

        public bool IsLeftHit()
        {
            return Input.GetMouseButtonDown(0);
        }

        public bool IsLeftHeldDown()
        {
            return Input.GetMouseButton(0);
        }
    }
}
