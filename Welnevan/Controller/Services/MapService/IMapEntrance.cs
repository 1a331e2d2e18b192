/*
 * Defines the combinable states for entering the map, and a visitor pair that receives them.
 */
using System.Collections.Generic;
using System;
using Welnevan.Model;
using Welnevan.Model.Game;
using Welnevan.Model.Game.Objects;
using Welnevan.View;
using UnityEngine.Assertions;

namespace Welnevan.Controller.Services.MapService
{
    /// <summary>
    /// These are bit flags, so states combine. For example, Conquer | OpenNext gives 0x005, and
    /// None (0) means no flag is set.
    /// </summary>
    [Flags]
    public enum MapEntranceState
    {
        None = 0x000, 
        
        Conquer = 0x001,
        
        Won = 0x002,
        
        OpenNext = 0x004,
        
        Synchro = 0x008,
    }
    
    public interface IMapEntrance
    {
        void AddState(MapEntranceState state);

        void Enter();
        
        void Exit();

        List<IVisitable> Visitables { get; set; }

        void OnLevelChanged(int level, GameStateChangeSource source);
    }

    public interface IVisitable
    {
        void Prepare(MapEntranceState state);
        
        /// <summary>
        /// The state is passed by ref, so any flags a visitable adds or clears reach the caller.
        /// Completion is reported through onComplete.
        /// </summary>
        void Accept(ref MapEntranceState state, Action onComplete);
    }
}
