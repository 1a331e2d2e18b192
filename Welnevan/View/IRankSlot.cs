/*
 * Declares a rank slot initialised into a container with its rank, place and total places. Init
 * returns a slot for chaining. The slot reports whether it is loaded and holds a settable
 * loading-finished callback.
 */
using UnityEngine;
using Welnevan.Model.Scores;
using System;

namespace Welnevan.View
{
    public interface IRankSlot : Destroyable
    {
        GamerRank Rank { get; }
        bool Loaded { get; }
        Action OnLoadingFinished { get; set; }
        IRankSlot Init(Transform container, GamerRank rank, int place, int totalPlaces);
    }
}
