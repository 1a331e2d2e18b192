using Welnevan.Controller.Services.Game.Controller;
using UnityEngine;

namespace Welnevan.Controller.Services.InputService
{
    /// <summary>
    /// The switch for the player's taps outside the popups: a popup or a flow that must not be
    /// interrupted (map entrance, unlock animations, purchases) deactivates it and activates it
    /// again when it is done. The input controller handed to it (one of InputControllerFactory's,
    /// initialised with the receiver of the input) is ticked every frame while the service is
    /// active, so that its receiver hears nothing while the service is inactive.
    /// </summary>
    public class InputService : IInputService
    {
        public IInputController InputController { get; set; }

        public bool IsActive { get; private set; }

        public InputService()
        {
            // The service starts active, so input works even before Init is called.
            IsActive = true;
        }

        #region Life cycle

        /// <summary>
        /// Init re-activates the service even after a Deactivate.
        /// </summary>
        public void Init()
        {
            IsActive = true;
        }

        public void Update()
        {
            // While inactive, or before a controller is assigned, the controller receives no
            // update at all.
            if (IsActive && InputController != null)
            {
                InputController.Update(Time.deltaTime);
            }
        }

        public void Activate()
        {
            IsActive = true;
        }

        public void Deactivate()
        {
            IsActive = false;
        }

        #endregion
    }
}
