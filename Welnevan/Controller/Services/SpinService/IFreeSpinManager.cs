/*
 * Updatable free-spin manager: CanSpin checks availability, Spin returns a SpinResult, and events
 * carry a long time value and each spin.
 */
using System;

using Welnevan.Controller.Services.Game.Controller;
using Welnevan.Model;

namespace Welnevan.Controller.Services.SpinService
{
    public interface IFreeSpinManager : Updatable
    {
        event Action<long> OnSpinTimeChanged;
        event Action OnSpin;

        bool CanSpin();
        SpinResult Spin();
    }
}
