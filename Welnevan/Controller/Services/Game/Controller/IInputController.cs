/*
 * Declares an Updatable controller whose Init registers a callback receiving an InputState and a
 * Vector2.
 */
using System;
using UnityEngine;

namespace Welnevan.Controller.Services.Game.Controller
{
    public interface IInputController : Updatable
    {
        void Init(Action<InputState, Vector2> onInput);
    }
}
