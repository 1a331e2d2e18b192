/*
 * Declares the shared sound player base, which is disposable and Updatable and adds Refresh.
 */
using System;

namespace Welnevan.Controller.Services.Game.Controller.Sound
{
    public interface ISoundPlayer:  IDisposable, Updatable
    {
         void Refresh();
    }
}
