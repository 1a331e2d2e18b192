/*
 * Detects swipes from repeated Update calls that pass a time value, and reports each swipe type
 * through OnSwipe. Reset restarts it.
 */
using System;
using Welnevan.Model;

namespace Welnevan.Controller.Services.GeastureService.Factory
{
    public interface IGeastureDetector
    {
        event Action<SwipeType> OnSwipe;

        #region Life cycle

        void Reset();

        void Update(float time);

        #endregion
    }
}
