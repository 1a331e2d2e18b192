/*
 * Mouse version of the input controller. Each Update runs at most one check for the left button: a
 * press this frame comes first, then a release, then a held button, which runs a move check.
 */
using System;
using UnityEngine;

namespace Welnevan.Controller.Services.InputService.Factory
{
    public class WebInputController: AbstractInputController, IInputController
    {
        public IWebInputProvider provider;

        public WebInputController(Camera camera) : base(camera)
        {

        }

        /// <summary>
        /// As in the mobile controller, Update depends on Init having created the provider.
        /// </summary>
        public override void Init(Action<InputState, GameObject> onInput)
        {
            base.Init(onInput);
            provider = new WebInputProvider();
        }
        
        public void Update()
        {
            // GetMouseButton is also true on the frame the button goes down, so the else chain
            // keeps that frame from running a move check as well.
            if (provider.IsLeftHit())
            {
                CheckHit(provider.MousePosition);
            }
            else
                if (provider.IsLeftReleased())
                {
                    CheckRelease(provider.MousePosition);
                }
                else
                    if (provider.IsLeftHeldDown())
                    {
                        CheckMove(provider.MousePosition);
                    }
        }
    }
}
