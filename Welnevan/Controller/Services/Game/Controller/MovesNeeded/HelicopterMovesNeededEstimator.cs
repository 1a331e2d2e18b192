/*
 * Estimates moves for a helicopter target. Each target tile marks the top-left corner of a 2x2
 * area, and every occupied cell in that area is sent to the cost evaluator.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Utils;

namespace Welnevan.Controller.Services.Game.Controller.MovesNeeded
{
    public class HelicopterMovesNeededEstimator : IMovesNeededEstimator
    {
        private readonly IBoardModel Model;
        private readonly IClearCostEvaluator Evaluator;

        public HelicopterMovesNeededEstimator(IBoardModel model, IClearCostEvaluator evaluator)
        {
            Model = model;
            Evaluator = evaluator;
        }

        public int Estimate()
        {
            List<Point> targetPoints = new List<Point>();
            for (int x = 0; x < Model.Dimension.x; x++)
            {
                for (int y = 0; y < Model.Dimension.y; y++)
                {
                    // Overlapping areas can add the same point twice. The evaluator counts each
                    // point only once.
                    if (Model.GetTile(x, y).Target == 1)
                    {
                        if (!Model.IsTileEmpty(x, y))
                        {
                            targetPoints.Add(new Point(x, y));
                        }
                        if (!Model.IsTileEmpty(x + 1, y))
                        {
                            targetPoints.Add(new Point(x + 1, y));
                        }
                        if (!Model.IsTileEmpty(x, y + 1))
                        {
                            targetPoints.Add(new Point(x, y + 1));
                        }
                        if (!Model.IsTileEmpty(x + 1, y + 1))
                        {
                            targetPoints.Add(new Point(x + 1, y + 1));
                        }
                    }
                }
            }
            // With no occupied cells under any target the estimate is 0, and the evaluator is not
            // called.
            return targetPoints.Count == 0 ? 0 : Evaluator.Evaluate(targetPoints);
        }
    }
}
