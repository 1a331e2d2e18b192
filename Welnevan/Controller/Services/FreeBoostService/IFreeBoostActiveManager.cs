/*
 * Declares an Updatable tracker of boosts keyed by BoostType, each added with a long duration,
 * with events for added, ended and time changed.
 */
using System;
using Welnevan.Controller.Services.Game.Controller;
using Welnevan.Model;

namespace Welnevan.Controller.Services.FreeBoostService
{
    public interface IFreeBoostActiveManager: Updatable
    {
        event Action<BoostType,long> OnTimeChanged;
        event Action<BoostType> OnAdded;
        event Action<BoostType> OnEnded;
        bool IsActive(BoostType boostType);
        void Add(BoostType boostType, long duration);
    }
}
