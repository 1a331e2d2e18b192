/*
 * Declares a destroyable slot built from a single reward that exposes its GameObject.
 */
using Welnevan.Model.Game.Objects;
using UnityEngine;

namespace Welnevan.View
{
    public interface ISecondBuyContinuesSlot : Destroyable
    {
        GameObject Go { get; }
        void Build(Reward reward);
    }
}
