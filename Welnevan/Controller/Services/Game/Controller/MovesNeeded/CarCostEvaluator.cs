/*
 * Prices a car that blocks a target cell, in estimated moves to clear it. A car with a same-colour
 * car next to it is cheaper, because the pair can match. Those neighbours are added to the shared
 * set so the caller does not price them again. Blocked cars cost more, and most when the cell in
 * front of them is taken.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Utils;
using Welnevan.Model;

namespace Welnevan.Controller.Services.Game.Controller.MovesNeeded
{
    public class CarCostEvaluator : IFieldCostEvaluator
    {
        public const int MatchTwo_Blocked_NextPositionEmpty = 1;
        public const int MatchTwo_Blocked_NextPositionNotEmpty_NeighbourBlocked = 2;
        public const int MatchTwo_Blocked_NextPositionNotEmpty_NeighbourNotBlocked = 3;
        public const int MatchTwo_NotBlocked = 1;
        public const int Blocked_NextPositionEmpty = 2;
        public const int Blocked_NextPositionNotEmpty = 4;
        public const int NotBlocked = 2;
        
        private readonly IBoardModel Model;
        
        public CarCostEvaluator(IBoardModel model)
        {
            Model = model;
        }
        
        /// <summary>
        /// unrepeatableSet belongs to ClearCostEvaluator. Adding to it here removes the neighbours
        /// from the rest of that evaluation.
        /// </summary>
        public int Evaluate(IFieldModel field, HashSet<Point> unrepeatableSet)
        {
            List<IFieldModel> neighbours = GetSameColorNeighbours(field);
            if (neighbours.Count > 0)
            {
                return EvaluateWithSameNeighbours(field, unrepeatableSet, neighbours);
            }
            else
            {
                return EvaluateWhenNoSameNeighbours(field);
            }
        }

        /// <summary>
        /// Example: two unblocked red cars side by side cost 1 in total, since the second car is
        /// marked and skipped. A blocked pair with an occupied next cell costs 2 if either partner
        /// is also blocked, otherwise 3.
        /// </summary>
        private int EvaluateWithSameNeighbours(IFieldModel field, HashSet<Point> unrepeatableSet, List<IFieldModel> neighbours)
        {
            neighbours.ForEach((f) => unrepeatableSet.Add(f.Position));
            if (field.HasState(CarStateTypes.BLOCKED))
            {
                // Checks the cell the car faces. If it is empty the car can move once it is
                // unblocked, which costs less.
                Point nextPosition = Model.FinderModule.Helper.GetNextPosition(field.Position, field.Direction);
                if (Model.GetField(nextPosition.x, nextPosition.y) == null)
                {
                    return MatchTwo_Blocked_NextPositionEmpty;
                }
                if (neighbours.Find((f) => f.HasState(CarStateTypes.BLOCKED)) != null)
                {
                    return MatchTwo_Blocked_NextPositionNotEmpty_NeighbourBlocked;
                }
                return MatchTwo_Blocked_NextPositionNotEmpty_NeighbourNotBlocked;
            }
            return MatchTwo_NotBlocked;
        }

        /// <summary>
        /// Example: a lone unblocked car costs 2, and a lone blocked car facing an occupied cell
        /// costs 4.
        /// </summary>
        private int EvaluateWhenNoSameNeighbours(IFieldModel field)
        {
            if (field.HasState(CarStateTypes.BLOCKED))
            {
                Point nextPosition = Model.FinderModule.Helper.GetNextPosition(field.Position, field.Direction);
                if (Model.GetField(nextPosition.x, nextPosition.y) == null)
                {
                    return Blocked_NextPositionEmpty;
                }
                return Blocked_NextPositionNotEmpty;
            }
            return NotBlocked;
        }
        
        /// <summary>
        /// Same colour means the same Id and a Car type, so non-car fields never count as partners.
        /// </summary>
        private List<IFieldModel> GetSameColorNeighbours(IFieldModel field)
        {
            int carId = field.Id;
            return Model.FinderModule.FindNeighbours(field.Position, (f) => f.Id == carId && f.IsTypeOf(FIELDS.Car));
        }
    }
}
