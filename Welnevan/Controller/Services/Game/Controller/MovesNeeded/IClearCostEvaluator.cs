/*
 * Declares an int cost for clearing a given list of Points.
 */
using System.Collections.Generic;
using Welnevan.Controller.Utils;

namespace Welnevan.Controller.Services.Game.Controller.MovesNeeded
{
    public interface IClearCostEvaluator
    {
        int Evaluate(List<Point> points);
    }
}
