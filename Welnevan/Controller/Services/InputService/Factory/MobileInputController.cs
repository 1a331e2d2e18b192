/*
 * Reads the first touch each frame and maps its phase to the base checks: Ended to release, Began
 * to hit, Moved or Canceled to move. A Stationary touch triggers nothing.
 */
using System;
using UnityEngine;

namespace Welnevan.Controller.Services.InputService.Factory
{
    public class MobileInputController : AbstractInputController, IInputController
    {
        public IMobileInputProvider provider;

        public MobileInputController(Camera camera) : base(camera)
        {

        }

        /// <summary>
        /// Update needs Init to have run first, because the provider is only created here.
        /// </summary>
        public override void Init(Action<InputState, GameObject> onInput)
        {
            base.Init(onInput);
            provider = new MobileInputProvider();
        }

        public void Update()
        {
            if (provider.IsAnyTouch())
            {
               CheckTouch();
            }
        }

        /// <summary>
        /// Phases are tested in the order Ended, Began, then Moved or Canceled, so a canceled touch
        /// counts as a move, not a release.
        /// </summary>
        private void CheckTouch()
        {
            if (provider.IsTouchPhase(TouchPhase.Ended))
            {
                CheckRelease(provider.TouchPosition);
                return;
            }

            if (provider.IsTouchPhase(TouchPhase.Began))
            {
                CheckHit(provider.TouchPosition);
                return;
            }

            if (provider.IsTouchPhase(TouchPhase.Moved) || provider.IsTouchPhase(TouchPhase.Canceled))
            {
                CheckMove(provider.TouchPosition);
            }
        }
    }
}
