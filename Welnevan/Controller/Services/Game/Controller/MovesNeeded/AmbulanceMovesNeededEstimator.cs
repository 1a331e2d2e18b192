/*
 * Estimates the moves needed for boards with target fields. For each Target field it collects
 * every cell from the one next to it along its Direction up to the board edge. All collected cells
 * go to the clear-cost evaluator in a single call. With no Target fields it returns 0 and does not
 * call the evaluator.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Utils;
using Welnevan.Model;

namespace Welnevan.Controller.Services.Game.Controller.MovesNeeded
{
    public class AmbulanceMovesNeededEstimator : IMovesNeededEstimator
    {
        private readonly IBoardModel Model;
        private readonly IClearCostEvaluator Evaluator;

        public AmbulanceMovesNeededEstimator(IBoardModel model, IClearCostEvaluator evaluator)
        {
            Model = model;
            Evaluator = evaluator;
        }

        public int Estimate()
        {
            var helper = Model.FinderModule.Helper;
            var fields = Model.FinderModule.FindFields((f) => f.IsTypeOf(FIELDS.Target));
            var queue = new List<Point>();

            foreach (var trainField in fields)
            {
                var from = helper.GetNextPosition(trainField.Position, trainField.Direction);
                while (!Model.BoundsModule.IsOutOfBounds(from))
                {
                    // Cells are added without removing duplicates, so a cell shared by two
                    // targets' paths appears once for each path.
                    queue.Add(from);
                    from = helper.GetNextPosition(from, trainField.Direction);
                }
            }

            if (fields.Count > 0){
                return Evaluator.Evaluate(queue);
            }

            return 0;
        }
    }
}
