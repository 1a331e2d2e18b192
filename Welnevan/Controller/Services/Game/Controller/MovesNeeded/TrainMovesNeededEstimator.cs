/*
 * Estimates moves for a train target by pricing the fields on the rail path still ahead of it.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Model;

namespace Welnevan.Controller.Services.Game.Controller.MovesNeeded
{
    public class TrainMovesNeededEstimator : IMovesNeededEstimator
    {
        private readonly IBoardModel Model;
        private readonly IClearCostEvaluator Evaluator;
        
        public TrainMovesNeededEstimator(IBoardModel model, IClearCostEvaluator evaluator)
        {
            Model = model;
            Evaluator = evaluator;
        }
        
        public int Estimate()
        {
            List<IFieldModel> target = Model.FinderModule.FindFields((f) => f.IsTypeOf(FIELDS.Target));
            // Only a board with exactly one target field is estimated. Zero or several targets
            // give 0.
            return target.Count != 1 ? 0 : Evaluator.Evaluate(Model.FinderModule.Helper.FindRailPathLeft(target[0]));
        }
    }
}
