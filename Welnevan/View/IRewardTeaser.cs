/*
 * Declares a teaser set up from a list of named rewards, with click, hide and destroy.
 */
using System.Collections.Generic;
using Welnevan.Model.Game.Objects;

namespace Welnevan.View
{
    public interface IRewardTeaser
    {
        void Clicked();
        void Destroy();
        void Hide();
        void Setup(List<NamedReward> rewards);
    }
}
