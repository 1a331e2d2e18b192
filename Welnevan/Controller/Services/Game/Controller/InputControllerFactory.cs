/*
 * Turns mouse or touch input into Hit, Move and Release events in world coordinates. The factory
 * picks the touch controller on Android and iPhone players and the mouse controller on every other
 * platform. Init must then supply the callback, and it also creates the provider that Update
 * reads, so no Update may run before it. Both providers ignore input while the UI event system has
 * a selected object.
 */
using System;
using Welnevan.Controller.Utils;
using Welnevan.View;
using UnityEngine.EventSystems;
using UnityEngine;

namespace Welnevan.Controller.Services.Game.Controller
{
    public class AbstractInputController
    {
        private readonly Camera Camera;
        private Action<InputState, Vector2> onInput;

        public AbstractInputController(Camera camera)
        {
            this.Camera = camera;
        }

        public virtual void Init(Action<InputState, Vector2> onInput)
        {
            this.onInput = onInput;
        }

        protected void CheckRelease(Vector2 position)
        {
            // The Vector2 is widened with z = 0 for the camera conversion, and the z of the result
            // is dropped again on assignment.
            position = Camera.ScreenToWorldPoint(position);
            onInput(InputState.Release, position);
        }

        protected void CheckHit(Vector2 position)
        {
            position = Camera.ScreenToWorldPoint(position);
            onInput(InputState.Hit, position);
        }

        protected void CheckMove(Vector2 position)
        {
            position = Camera.ScreenToWorldPoint(position);
            onInput(InputState.Move, position);
        }
    }

    public static class InputControllerFactory
    {
        public static IInputController CreateInputController()
        {
            if (IsMobile())
            {
                return new MobileInputController(CameraUtils.main);
            }

            return new WebInputController(CameraUtils.main);
        }

        private static bool IsMobile()
        {
            RuntimePlatform platform = Application.platform;
            // Only Android and the iPhone player count as mobile, so the editor and desktop builds
            // use mouse input.
            return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;
        }
    }

    public class MobileInputController : AbstractInputController, IInputController, Updatable
    {
        public IMobileInputProvider provider;

        public MobileInputController(Camera camera)
            : base(camera)
        {
        }

        public override void Init(Action<InputState, Vector2> onInput)
        {
            base.Init(onInput);
            provider = new MobileInputProvider();
        }

        public void Update(float deltaTime)
        {
            if (provider.IsAnyTouch())
            {
                CheckTouch();
            }
        }

        private void CheckTouch()
        {
            // Only the first touch is read, and the Stationary and Canceled phases raise no event.
            if (provider.IsTouchPhase(TouchPhase.Ended))
            {
                CheckRelease(provider.TouchPosition);
            }
            else if (provider.IsTouchPhase(TouchPhase.Began))
            {
                CheckHit(provider.TouchPosition);
            }
            else if (provider.IsTouchPhase(TouchPhase.Moved))
            {
                CheckMove(provider.TouchPosition);
            }
        }
    }

    public class MobileInputProvider : IMobileInputProvider
    {
        public Vector2 TouchPosition
        {
            get
            {
                // Valid only while a touch exists, which Update ensures by checking IsAnyTouch
                // first.
                return Input.GetTouch(0).position;
            }
        }

        public bool IsAnyTouch()
        {
            return Input.touchCount > 0 && (EventSystem.current.currentSelectedGameObject == null);
        }

        public bool IsTouchPhase(TouchPhase phase)
        {
            return Input.GetTouch(0).phase == phase && (EventSystem.current.currentSelectedGameObject == null);
        }
    }

    public class WebInputController : AbstractInputController, IInputController, Updatable
    {
        public IWebInputProvider provider;

        public WebInputController(Camera camera)
            : base(camera)
        {
        }

        public override void Init(Action<InputState, Vector2> onInput)
        {
            base.Init(onInput);
            provider = new WebInputProvider();
        }

        public void Update(float deltaTime)
        {
            // The press is checked first because the button also counts as held on the frame it
            // goes down, so that frame reports Hit rather than Move.
            if (provider.IsLeftHit())
            {
                CheckHit(provider.MousePosition);
            }
            else if (provider.IsLeftReleased())
            {
                CheckRelease(provider.MousePosition);
            }
            else if (provider.IsLeftHeldDown())
            {
                CheckMove(provider.MousePosition);
            }
        }
    }

    public class WebInputProvider: IWebInputProvider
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
            return Input.GetMouseButtonUp(0) && EventSystem.current.currentSelectedGameObject == null;
        }

        public bool IsLeftHeldDown()
        {
            return Input.GetMouseButton(0) && EventSystem.current.currentSelectedGameObject == null;
        }

        public bool IsLeftHit()
        {
            return Input.GetMouseButtonDown(0) && EventSystem.current.currentSelectedGameObject == null;
        }
    }
}
