/*
 * Answers board queries about movement: which cars, runners and targets can move, where a car
 * stops, which rail cells a vehicle can travel, and where a 2x2 chopper landing fits. Every query
 * reads tiles and fields through the board model and steps between cells with GetNextPosition,
 * whose direction codes 1 to 4 the other methods share. Rail walks carry the previous and current
 * cell so GetNextRailPosition can tell which side of a curve was entered, and they stop at the
 * first tile whose value is 0. Status checks go through the finder module passed in.
 */
using Welnevan.Controller.Services.Game.Model;
using System;
using System.Collections.Generic;
using Welnevan.Controller.Utils;
using Welnevan.Model;

namespace Welnevan.Controller.Services.Game.Controller
{
    public class FinderHelper : IFinderHelper
    {
        private readonly FinderModule Module;
        private readonly IBoardModel Model;

        public FinderHelper(FinderModule module, IBoardModel model)
        {
            this.Module = module;
            this.Model = model;
        }

        public ITileModel GetBarrierByDirection(ITileModel fieldModel, Direction direction)
        {
            Point position = fieldModel.Position;
            // The field data is looked up by an "x_y" string key built from the position, e.g.
            // "3_5". The tile at the neighbour position BarriersUtils gives for the direction
            // counts only when it exists and has a positive Barrier; otherwise null is returned.
            Point neighbourPositionByDirection = BarriersUtils.GetNeighbourPositionByDirection(Model.Data.GetField(position.x + "_" + position.y), direction);
            ITileModel tile = Model.GetTile(neighbourPositionByDirection.x, neighbourPositionByDirection.y);
            if (tile != null && tile.Barrier > 0)
            {
                return tile;
            }
            return null;
        }

        /// <summary>
        /// Scans every cell with x in the outer loop, so the returned list is ordered by x and then
        /// by y.
        /// </summary>
        public List<Point> FindEmptyChopperLandings()
        {
            List<Point> list = new List<Point>();
            for (int x = 0; x < Model.Dimension.x; x++)
            {
                for (int y = 0; y < Model.Dimension.y; y++)
                {
                    if (IsEmptyChopperLanding(x, y))
                    {
                        list.Add(new Point(x, y));
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// A field qualifies only if it can move in that direction and the whole line of fields
        /// ahead of it can too, ending at an empty tile or the board edge. For example, left-facing
        /// cars at (2,0) and (1,0) with (0,0) empty both qualify, but neither does if (0,0) holds a
        /// car facing up.
        /// </summary>
        public List<IFieldModel> FindMovableByDirection(int direction)
        {
            return Model.GameFields.FindAll(delegate(IFieldModel field)
            {
                return CheckFieldTypeAndDirection(field, direction) && CheckNextIsSameDirectionOrEmpty(GetNextPosition(field.Position, direction), direction);
            });
        }

        public List<IFieldModel> FindMovableRailsVehicles()
        {
            return Model.GameFields.FindAll(delegate(IFieldModel field)
            {
                // Only targets qualify, and only when the tile one step along their own direction
                // is empty.
                return (!field.IsTypeOf(FIELDS.Target)) ? false : Model.IsTileEmpty(GetNextPosition(field.Position, field.Direction).x, GetNextPosition(field.Position, field.Direction).y);
            });
        }

        public List<IFieldModel> FindTargetsNextMoveIsNotRail()
        {
            // Targets whose next tile has value 0, where any rail walk in this class would end.
            return Model.GameFields.FindAll(FindNextMoveIsNotRail);
        }

        /// <summary>
        /// Returns the vehicle's own cell followed by each free rail cell ahead of it. It stops
        /// before the first occupied tile or at the end of track, and a value-0 tile straight ahead
        /// returns just the start cell.
        /// </summary>
        public List<Point> FindRailVehicleMovePath(IFieldModel field)
        {
            Point point = new Point(field.Position.x, field.Position.y);
            List<Point> list = new List<Point> { point };
            Point point2 = GetNextPosition(field.Position, field.Direction);
            if (Model.GetTileValue(point2.x, point2.y) == 0)
            {
                return list;
            }

            do
            {
                if (!Model.IsTileEmpty(point2.x, point2.y))
                {
                    return list;
                }

                list.Add(point2);
                Point point3 = point2;
                // The cell just left is kept as the previous one, because the next step through a
                // curve depends on the side it was entered from.
                point2 = GetNextRailPosition(point, point2);
                point = point3;
            }
            while (Model.GetTileValue(point2.x, point2.y) != 0);
            return list;
        }

        /// <summary>
        /// Builds the whole track through the vehicle without checking occupancy. It first walks
        /// backwards, against the reversed rail direction at the vehicle's cell, and prepends each
        /// cell. It then walks forwards and appends each cell, so the list runs from the rear end,
        /// through the vehicle's cell, to the front end.
        /// </summary>
        public LinkedList<Point> FindRailPathForRailVehicle(IFieldModel field)
        {
            LinkedList<Point> linkedList = new LinkedList<Point>();
            int value = (int)RailDirectionUtils.reversed((RailDirection)Model.GetTileValue(field.Position.x, field.Position.y), (Direction)field.Direction);
            Point point = new Point(field.Position.x, field.Position.y);
            linkedList.AddFirst(point);
            Point point2 = GetNextPosition(field.Position, value);
            if (Model.GetTileValue(point2.x, point2.y) != 0)
            {
                do
                {
                    linkedList.AddFirst(point2);
                    Point point3 = point2;
                    point2 = GetNextRailPosition(point, point2);
                    point = point3;
                }
                while (Model.GetTileValue(point2.x, point2.y) != 0);
            }

            // Reset so the forward walk starts again from the vehicle's own cell.
            point = new Point(field.Position.x, field.Position.y);
            point2 = GetNextPosition(field.Position, field.Direction);
            if (Model.GetTileValue(point2.x, point2.y) != 0)
            {
                do
                {
                    linkedList.AddLast(point2);
                    Point point3 = point2;
                    point2 = GetNextRailPosition(point, point2);
                    point = point3;
                }
                while (Model.GetTileValue(point2.x, point2.y) != 0);
            }

            return linkedList;
        }

        /// <summary>
        /// Returns only the forward part of the track, without the vehicle's own cell and without
        /// checking occupancy.
        /// </summary>
        public List<Point> FindRailPathLeft(IFieldModel field)
        {
            List<Point> list = new List<Point>();
            Point point = new Point(field.Position.x, field.Position.y);
            Point point2 = GetNextPosition(field.Position, field.Direction);
            if (Model.GetTileValue(point2.x, point2.y) != 0)
            {
                do
                {
                    list.Add(point2);
                    Point point3 = point2;
                    point2 = GetNextRailPosition(point, point2);
                    point = point3;
                }
                while (Model.GetTileValue(point2.x, point2.y) != 0);
            }

            return list;
        }

        /// <summary>
        /// Steps ahead while the next tile exists and is empty, and stops once the last cell
        /// reached is a stop point. Example: a car at (5,3) facing 1, with (4,3) and (3,3) empty
        /// and (2,3) occupied, ends at (3,3). If the very first tile ahead is not movable, the loop
        /// never runs and that tile itself is returned.
        /// </summary>
        public Point FindCarLastAvailablePosition(IFieldModel fieldModel)
        {
            Point fieldPosition = GetNextPosition(fieldModel.Position, fieldModel.Direction);
            Point lastFieldPosition;
            for (lastFieldPosition = fieldPosition; CheckMovableTile(fieldPosition) && !IsStoppable(lastFieldPosition, fieldModel.FieldType); lastFieldPosition = fieldPosition, fieldPosition = GetNextPosition(fieldPosition, fieldModel.Direction))
            {
            }

            // Running past the board edge without meeting a stop point returns the out-of-bounds
            // cell rather than the last cell on the board.
            if (Model.BoundsModule.IsOutOfBounds(fieldPosition) && !IsStoppable(lastFieldPosition, fieldModel.FieldType))
            {
                return fieldPosition;
            }
            return lastFieldPosition;
        }

        /// <summary>
        /// Unlike the rail checks, this only requires that no field stands on the next cell, not
        /// that the tile itself is empty.
        /// </summary>
        public List<IFieldModel> FindTargetNextFieldIsEmpty()
        {
            return Model.GameFields.FindAll(delegate(IFieldModel field)
            {
                return field.IsTypeOf(FIELDS.Target) && CheckTargetCanMove(GetNextPosition(field.Position, field.Direction));
            });
        }

        /// <summary>
        /// Direction 1 decreases x, 2 increases y, 3 increases x and 4 decreases y; any other value
        /// gives (-1,-1).
        /// </summary>
        public Point GetNextPosition(Point position, int direction)
        {
            if (direction == 1)
            {
                return new Point(position.x - 1, position.y);
            }

            if (direction == 2)
            {
                return new Point(position.x, position.y + 1);
            }

            if (direction == 3)
            {
                return new Point(position.x + 1, position.y);
            }

            if (direction == 4)
            {
                return new Point(position.x, position.y - 1);
            }

            return new Point(-1, -1);
        }

        private bool FindNextMoveIsNotRail(IFieldModel field)
        {
            Point nextPosition = GetNextPosition(field.Position, field.Direction);
            return field.IsTypeOf(FIELDS.Target) && Model.GetTileValue(nextPosition.x, nextPosition.y) == 0;
        }

        private bool CheckTargetCanMove(Point position)
        {
            return Model.GetField(position.x, position.y) == null;
        }

        /// <summary>
        /// Straight pieces keep the direction of travel they were entered with. Each corner piece
        /// has two ends, and comparing the previous y with the current y picks the other end.
        /// Example: LEFT_BOTTOM at (3,3) entered from (3,4) exits to (2,3), and entered from (2,3)
        /// it exits to (3,4). A tile value that matches no case leaves both offsets at zero and
        /// returns the current cell.
        /// </summary>
        private Point GetNextRailPosition(Point previousPosition, Point currentPosition)
        {
            int num = 0;
            int num2 = 0;
            switch ((RailDirection)Model.GetTileValue(currentPosition.x, currentPosition.y))
            {
                case RailDirection.HORIZONTAL:
                    num = ((previousPosition.x < currentPosition.x) ? 1 : (-1));
                    break;
                case RailDirection.VERTICAL:
                    num2 = ((previousPosition.y < currentPosition.y) ? 1 : (-1));
                    break;
                case RailDirection.LEFT_BOTTOM:
                    if (previousPosition.y > currentPosition.y)
                    {
                        num = -1;
                    }
                    else
                    {
                        num2 = 1;
                    }
                    break;
                case RailDirection.BOTTOM_RIGHT:
                    if (previousPosition.y > currentPosition.y)
                    {
                        num = 1;
                    }
                    else
                    {
                        num2 = 1;
                    }
                    break;
                case RailDirection.RIGHT_TOP:
                    if (previousPosition.y < currentPosition.y)
                    {
                        num = 1;
                    }
                    else
                    {
                        num2 = -1;
                    }
                    break;
                case RailDirection.TOP_LEFT:
                    if (previousPosition.y < currentPosition.y)
                    {
                        num = -1;
                    }
                    else
                    {
                        num2 = -1;
                    }
                    break;
            }

            return new Point(currentPosition.x + num, currentPosition.y + num2);
        }

        private bool IsEmptyChopperLanding(int x, int y)
        {
            ITileModel tile = Model.GetTile(x, y);
            // Needs Target equal to 1 at (x,y), and all four cells of the 2x2 block reaching to
            // (x+1,y+1) must be empty.
            return tile.Target == 1 && Model.IsTileEmpty(x, y) && Model.IsTileEmpty(x + 1, y) && Model.IsTileEmpty(x, y + 1) && Model.IsTileEmpty(x + 1, y + 1);
        }

        private bool CheckMovableTile(Point position)
        {
            ITileModel tile = Model.GetTile(position.x, position.y);
            return tile != null && tile.IsEmpty();
        }

        private bool CheckNextIsSameDirectionOrEmpty(Point position, int direction)
        {
            IFieldModel field = Model.GetField(position.x, position.y);
            if (field == null)
            {
                // An empty tile or a cell off the board ends the line successfully; any other tile
                // without a field fails it.
                return Model.IsTileEmpty(position.x, position.y) || Model.BoundsModule.IsOutOfBounds(position);
            }

            // A field in the way must itself be able to move the same way, so the check recurses
            // along the line.
            return CheckFieldTypeAndDirection(field, direction) && CheckNextIsSameDirectionOrEmpty(GetNextPosition(position, direction), direction);
        }

        private bool CheckFieldTypeAndDirection(IFieldModel field, int direction)
        {
            // Movable means facing the requested direction, with the sign direction at its cell
            // differing from its facing. The field must also be a car, a runner or an ambulance
            // target, and have none of the SLEEP, TARPAULIN or BLOCKED statuses.
            if (field.Direction.Equals(direction) && Model.SignController.GetDirection(field.Position) != field.Direction && (field.IsTypeOf(FIELDS.Car) || field.IsTypeOf(FIELDS.Runner) || (field.IsTypeOf(FIELDS.Target) && Model.Target.isAmbulance())) && !Module.HasStatus(field, CarStateTypes.SLEEP) && !Module.HasStatus(field, CarStateTypes.TARPAULIN) && !Module.HasStatus(field, CarStateTypes.BLOCKED))
            {
                return true;
            }

            return false;
        }

        private bool IsStoppable(Point position, FIELDS fieldType)
        {
            ITileModel tile = Model.GetTile(position.x, position.y);
            // Signs stop any field type, but stop tiles stop only cars and targets, so runners
            // pass over them.
            return tile != null && (tile.Sign > 0 || (tile.Stop > 0 && (fieldType == FIELDS.Car || fieldType == FIELDS.Target)));
        }
    }
}
