/*
 * Declares a Destroyable finish contract with a conditional finish, a lose, and a settable finish
 * callback.
 */
using System;
using Welnevan.View;

namespace Welnevan.Controller.Services.Game.Controller.Finish
{
    public interface IFinishController:Destroyable
    {
        void FinishIfShould();
        void Lose();
        Action OnFinishCallback { get; set; }
    }
}
