/*
 * Declares a buyable small box built from a continues pack, with a highlight. Unlike the big box,
 * it is not Destroyable.
 */
using Welnevan.Model.Game.Objects;
using UnityEngine;

namespace Welnevan.View
{
    public interface ISecondBuyContinuesSmallBox : IBuyableBox
    {
        GameObject Go { get; }
        void Build(ContinuesPack pack);
        void SetHighlight(bool value);
    }
}
