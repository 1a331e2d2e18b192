/*
 * Init supplies the callback that receives an InputState and a GameObject, and Update is the
 * recurring step.
 */
using System;
using Welnevan.Controller.Services.Game.Controller;
using UnityEngine;

namespace Welnevan.Controller.Services.InputService.Factory
{
    public interface IInputController
    {
        #region Life cycle.

        void Init(Action<InputState, GameObject> onInput);

        void Update();

        #endregion
    }
}
