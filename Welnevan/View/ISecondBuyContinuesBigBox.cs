/*
 * Declares a buyable, destroyable big box built from an extended continues pack, with a switchable
 * highlight.
 */
using Welnevan.Model.Game.Objects;
using UnityEngine;

namespace Welnevan.View
{
    public interface ISecondBuyContinuesBigBox : IBuyableBox, Destroyable
    {
        GameObject Go { get; }
        void Build(ExtendedContinuesPack pack);
        void SetHighlight(bool value);
    }
}
