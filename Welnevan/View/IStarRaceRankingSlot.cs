/*
 * Declares a destroyable ranking slot that is initialised into a container from a contest model, a
 * position and contest rewards, and returns a slot.
 */
using UnityEngine;
using Welnevan.Model.Contest;
using Welnevan.Model.Game.Objects;

namespace Welnevan.View
{
    public interface IStarRaceRankingSlot : Destroyable
    {
        IStarRaceRankingSlot Init(Transform container, ContestModel model, int position, ContestRewards contestRewards);
    }
}
