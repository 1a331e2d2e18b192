/*
 * Sums the clearing cost of a list of board points. Cars go to CarCostEvaluator and fields with a
 * stake go to StakeCostEvaluator. Each point is priced once, and a car evaluation can also mark
 * its neighbours as already covered.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Utils;
using Welnevan.Model;

namespace Welnevan.Controller.Services.Game.Controller.MovesNeeded
{
    public class ClearCostEvaluator : IClearCostEvaluator
    {
        /// <summary>
        /// Reused across calls and cleared at the end of each Evaluate.
        /// </summary>
        private readonly HashSet<Point> UnrepeatableSet = new HashSet<Point>();
        private readonly IBoardModel Model;
        public IFieldCostEvaluator CarCostEvaluator;
        public IFieldCostEvaluator StakeCostEvaluator;

        public ClearCostEvaluator(IBoardModel model)
        {
            Model = model;
            CarCostEvaluator = new CarCostEvaluator(model);
            StakeCostEvaluator = new StakeCostEvaluator();
        }

        public int Evaluate(List<Point> points)
        {
            int price = 0;
            for (int i = 0; i < points.Count; i++)
            {
                // Add returns false for points already seen or marked by a car's neighbours, so
                // duplicate points in the input add nothing.
                if (UnrepeatableSet.Add(points[i]))
                {
                    IFieldModel field = Model.GetField(points[i].x, points[i].y);
                    if (field != null)
                    {
                        if (field.IsTypeOf(FIELDS.Car))
                        {
                            price += CarCostEvaluator.Evaluate(field, UnrepeatableSet);
                        }
                        else if (field.Stake > 0)
                        {
                            price += StakeCostEvaluator.Evaluate(field, UnrepeatableSet);
                        }
                    }
                }
            }
            UnrepeatableSet.Clear();
            return price;
        }
    }
}
