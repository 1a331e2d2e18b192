/*
 * Finds the grid point next to a field in a given direction, for barrier handling.
 */
using Welnevan.Controller.Utils;
using Welnevan.Model.Game;
using Welnevan.Model.Game.Board;
using Welnevan.Model.Game.Objects;
using UnityEngine;

namespace Welnevan.Model{

    public static class BarriersUtils
    {
        public static readonly int MaxStages = 8;
        /// <summary>
        /// NoStages is one more than MaxStages.
        /// </summary>
        public static readonly int NoStages = 9;

        /// <summary>
        /// X grows to the right and Y grows downward, so UP subtracts one from Y: field (3,4) with
        /// UP gives (3,3). No bounds check is made, so edge fields can yield -1 or a point past the
        /// grid.
        /// </summary>
        public static Point GetNeighbourPositionByDirection(FieldData model, Direction direction)
        {
            if(direction == Direction.LEFT)
            {
                return new Point(model.PositionX-1, model.PositionY);
            }
            else if(direction == Direction.RIGHT)
            {
                return new Point(model.PositionX+1, model.PositionY);
            }
            else if (direction == Direction.UP)
            {
                return new Point(model.PositionX, model.PositionY - 1);
            }
            else if (direction == Direction.DOWN)
            {
                return new Point(model.PositionX, model.PositionY + 1);
            }

            // Any other direction throws, with the field included in the message.
            throw new System.Exception("Nieobslugiwana pozycja przy wyciaganiu barrier: " + model);
        }
    }
}
