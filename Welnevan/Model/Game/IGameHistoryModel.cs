/*
 * Per-game record of whether a boost or continues pack was used, moves used, and extra boosts
 * gained. ExtraBoostGot takes a BoostType, and SaveMovesUsed takes no arguments.
 */
using System.Collections.Generic;
using Welnevan.Model.Game.Board;

namespace Welnevan.Model.Game
{
    public interface IGameHistoryModel
    {
        bool BoostUsed { get; set; }

        bool ContinuesPackUsed { get; set; }

        int MovesUsed { get; set; }

        int ExtraBoostsUsed { get; set; }

        List<BoostType> ExtraBoostList { get; set; }

        void SaveMovesUsed();

        void ExtraBoostGot(BoostType boost);
    }
}
