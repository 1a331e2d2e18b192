/*
 * Declares an int cost for one field, given a HashSet of Points passed as unrepeatableSet.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Utils;

namespace Welnevan.Controller.Services.Game.Controller.MovesNeeded
{
    public interface IFieldCostEvaluator
    {
        int Evaluate(IFieldModel field, HashSet<Point> unrepeatableSet);
    }
}
