/*
 * Holds a replaceable input controller and an active state. It has Init and Update steps, and
 * Activate and Deactivate switch IsActive.
 */
using Welnevan.Controller.Services.Game.Controller;

namespace Welnevan.Controller.Services.InputService
{
    public interface IInputService
    {
        IInputController InputController { get; set; }

        bool IsActive { get; }

        #region Life cycle

        void Init();

        void Update();

        void Activate();

        void Deactivate();

        #endregion
    }
}
