/*
 * Declares a settable callback and boost level, an AddExtraBoost that takes a finish action, a
 * Check, and Destroy.
 */
using System;

namespace Welnevan.Controller.Services.Game.Controller
{
    public interface IExtraBoostController
    {
        Action OnExtraBoost { get; set; }
        int BoostLevel { get; set; }
        void AddExtraBoost(Action finish);
        void SetBoostLevel(int level);
        bool Check();
        void Destroy();
    }
}
