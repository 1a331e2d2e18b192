/*
 * Prices a staked field at three moves per stake level. The shared set is not used.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Utils;

namespace Welnevan.Controller.Services.Game.Controller.MovesNeeded
{
    public class StakeCostEvaluator : IFieldCostEvaluator
    {
        public const int Stake_Multiplier = 3;
        
        public int Evaluate(IFieldModel field, HashSet<Point> unrepeatableSet)
        {
            // Example: a stake of 2 costs 6.
            return field.Stake * Stake_Multiplier;
        }
    }
}
