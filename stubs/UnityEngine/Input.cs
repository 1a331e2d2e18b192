// Stand-in for Unity's UnityEngine.Input, Touch, TouchPhase (the engine is not here): the state of one frame, set through Engine.Touch and Engine.Key.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public int fingerId { get; set; }

        public Vector2 position { get; set; }

        public Vector2 deltaPosition { get; set; }

        public float deltaTime { get; set; }

        public int tapCount { get; set; }

        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static bool hasPending;
        private static Vector3 pendingPosition;
        private static bool pressedLastFrame;
        private static bool mouseDown;
        private static bool mouseHeld;
        private static bool mouseUp;
        private static Vector3 mousePositionValue;
        private static Touch[] touchesValue = new Touch[0];

        private static HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        private static HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        private static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

        public static Vector3 mousePosition
        {
            get { return mousePositionValue; }
        }

        public static int touchCount
        {
            get { return touchesValue.Length; }
        }

        public static Touch[] touches
        {
            get { return (Touch[])touchesValue.Clone(); }
        }

        public static bool touchSupported
        {
            // Always true in this stub, unlike Unity, where it is false on a device without a
            // touch screen, as on most desktops.
            get { return true; }
        }

        /// <summary>
        /// Only stored in this stub and read by nothing here: at most one touch is ever produced,
        /// whatever it is set to, while Unity uses it to choose whether several fingers are
        /// tracked.
        /// </summary>
        public static bool multiTouchEnabled { get; set; }

        public static bool anyKey
        {
            get { return keysHeld.Count > 0 || mouseHeld; }
        }

        public static bool anyKeyDown
        {
            get { return keysDown.Count > 0 || mouseDown; }
        }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= touchesValue.Length)
            {
                throw new UnityException("Index out of bounds.");
            }
            return touchesValue[index];
        }

        /// <summary>
        /// Only button 0, the left, can be pressed in this stub, so buttons 1 and 2 are always
        /// false here; Unity also reports the right and middle mouse buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseDown;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && mouseHeld;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && mouseUp;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key) || (key == KeyCode.Mouse0 && mouseDown);
        }

        public static bool GetKey(KeyCode key)
        {
            return keysHeld.Contains(key) || (key == KeyCode.Mouse0 && mouseHeld);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return keysUp.Contains(key) || (key == KeyCode.Mouse0 && mouseUp);
        }

        internal static void PressNext(Vector3 screenPosition)
        {
            hasPending = true;
            pendingPosition = screenPosition;
        }

        internal static void KeyNext(KeyCode key)
        {
            pendingKeys.Add(key);
        }

        internal static void BeginFrame()
        {
            bool pressed = hasPending;
            Vector3 previous = mousePositionValue;
            mouseDown = pressed && !pressedLastFrame;
            mouseUp = !pressed && pressedLastFrame;
            mouseHeld = pressed;
            if (pressed)
            {
                mousePositionValue = pendingPosition;
            }
            if (pressed || mouseUp)
            {
                Touch touch = new Touch();
                touch.fingerId = 0;
                touch.tapCount = 1;
                touch.deltaTime = Time.unscaledDeltaTime;
                touch.position = new Vector2(mousePositionValue.x, mousePositionValue.y);
                touch.deltaPosition = mouseDown ? new Vector2(0f, 0f) : new Vector2(mousePositionValue.x - previous.x, mousePositionValue.y - previous.y);
                if (mouseDown)
                {
                    touch.phase = TouchPhase.Began;
                }
                else if (mouseUp)
                {
                    touch.phase = TouchPhase.Ended;
                }
                else if (previous.x != mousePositionValue.x || previous.y != mousePositionValue.y)
                {
                    touch.phase = TouchPhase.Moved;
                }
                else
                {
                    touch.phase = TouchPhase.Stationary;
                }
                touchesValue = new Touch[] { touch };
            }
            else
            {
                touchesValue = new Touch[0];
            }
            pressedLastFrame = pressed;
            hasPending = false;

            HashSet<KeyCode> held = pendingKeys;
            keysDown = new HashSet<KeyCode>();
            keysUp = new HashSet<KeyCode>();
            foreach (KeyCode k in held)
            {
                if (!keysHeld.Contains(k))
                {
                    keysDown.Add(k);
                }
            }
            foreach (KeyCode k in keysHeld)
            {
                if (!held.Contains(k))
                {
                    keysUp.Add(k);
                }
            }
            keysHeld = held;
            pendingKeys = new HashSet<KeyCode>();
        }

        internal static void Reset()
        {
            hasPending = false;
            pressedLastFrame = false;
            mouseDown = mouseHeld = mouseUp = false;
            mousePositionValue = new Vector3(0f, 0f, 0f);
            touchesValue = new Touch[0];
            pendingKeys = new HashSet<KeyCode>();
            keysHeld = new HashSet<KeyCode>();
            keysDown = new HashSet<KeyCode>();
            keysUp = new HashSet<KeyCode>();
        }
    }
}
