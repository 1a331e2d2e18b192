/*
 * Contract for a timed in-game happening. It exposes a timed-event manager of Happening entries, a
 * level and a settable on-map flag, and it is Updatable. Refresh, Play, Win, Lose and Shown drive
 * the current happening through its stages, and Play takes a callback for when starting fails.
 */
using System;
using Welnevan.Controller.Services.Game.Controller;
using Welnevan.Controller.Services.TimedEventService;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.HappeningService
{
    public interface IHappeningService: Updatable
    {

        #region PROPS

        ITimedEventManager<Happening> Manager { get; }
        
        int Level { get; }

        bool OnMap { get; set; }
        
        #endregion


        #region STATE

        void Refresh();
        
        
        /// <summary>
        /// Начало текущего события
        /// </summary>
        void Play(Action onStartFail);

        void Win();

        void Lose();

        void Shown();
        
        #endregion
        
    }
}
