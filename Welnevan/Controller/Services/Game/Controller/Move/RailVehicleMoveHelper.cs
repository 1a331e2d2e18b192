/*
 * Shared rail vehicle logic for trains and trams. The subclass supplies only the wagon count and
 * the asset name. It adds at most one wagon per step behind the last one, moves the head to its
 * next path point and pulls each wagon into the cell of the car ahead.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Utils;
using Welnevan.Model.Game.Board;

namespace Welnevan.Controller.Services.Game.Controller.Move
{
    public abstract class RailVehicleMoveHelper : IRailVehicleMoveHelper
    {
        protected readonly IBoardModel Model;
        private readonly IBoardView View;

        /// <summary>
        /// Maximum number of wagons. At zero no Children list is created and UpdateWagons does
        /// nothing.
        /// </summary>
        protected abstract int Wagons { get; }
        protected abstract string WagonPrefab { get; }
        
        public RailVehicleMoveHelper(IBoardModel model, IBoardView view)
        {
            Model = model;
            View = view;
        }

        /// <summary>
        /// Adds one wagon per call until Wagons is reached, then returns null. A new wagon copies
        /// the direction and position data of the last wagon, or of the head when there are none
        /// yet, so it appears where the train ends.
        /// </summary>
        public IFieldModel SpawnWagonIfShould(IFieldModel field)
        {
            if (field.Children == null && Wagons > 0)
            {
                field.Children = new List<IFieldModel>();
            }
            if (field.Children != null && field.Children.Count < Wagons)
            {
                IFieldModel wagon = Model.AddField(CreateWagonData(
                    field.Children.Count > 0 ? field.Children[field.Children.Count - 1].Data : field.Data));
                View.CreateField(wagon);
                field.Children.Add(wagon);
                return wagon;
            }
            return null;
        }

        public void UpdateWagons(IFieldModel field, IRailVehicleMovement movement)
        {
            if (field.Children == null)
            {
                return;
            }
            // Works tail-first so that each wagon copies the position of the one ahead before that
            // one moves. The first wagon takes the head's previous cell.
            for (int i = field.Children.Count - 1; i >= 0; i--)
            {
                if (i == 0)
                {
                    UpdateWagon(field.Children[i], movement.PreviousPosition, GetDirectionIfEmpty(field.Children[i], movement));
                }
                else
                {
                    UpdateWagon(field.Children[i], field.Children[i - 1].Position, field.Children[i - 1].Direction);
                }
            }
        }
        
        public void UpdateVehicle(IFieldModel field, Point position)
        {
            field.ReplacePosition(position);
            field.ReplaceSort(SortOrder.SortVertically(-0.005f, position.y));
        }

        public void UpdateWagon(IFieldModel fieldModel, Point position, int direction)
        {
            fieldModel.ReplacePosition(position);
            fieldModel.ReplaceSort(SortOrder.SortVertically(-0.005f, position.y));
            fieldModel.ReplaceDirection(direction);
        }

        /// <summary>
        /// Tile value 0 is treated as leaving the board.
        /// </summary>
        public bool IsEscape(Point position)
        {
            return Model.GetTileValue(position.x, position.y) == 0;
        }

        /// <summary>
        /// Wagons are typed as Blocker fields.
        /// </summary>
        private FieldData CreateWagonData(FieldData data)
        {
            return new FieldData()
            {
                Asset = WagonPrefab, 
                Direction = data.Direction, 
                Position = data.Position, 
                Type = Welnevan.Model.FIELDS.Blocker.ToString()
            };
        }
        
        /// <summary>
        /// Only used when no previous direction is recorded (0). The direction is then inferred
        /// from where the head was relative to the wagon. Example: current direction 1, previous y
        /// 5, wagon y 4 gives 2. Previous y 3 gives 4. When the positions match on the checked axis
        /// it returns 0.
        /// </summary>
        private int GetDirectionIfEmpty(IFieldModel field, IRailVehicleMovement movement)
        {
            if (movement.PreviousDirection == 0)
            {
                if (movement.CurrentDirection == 3 || movement.CurrentDirection == 1)
                {
                    if (movement.PreviousPosition.y != field.Position.y)
                    {
                        if (movement.PreviousPosition.y <= field.Position.y)
                        {
                            return 4;
                        }
                        return 2;
                    }
                }
                if (movement.CurrentDirection == 2 || movement.CurrentDirection == 4)
                {
                    if (movement.PreviousPosition.x != field.Position.x)
                    {
                        if (movement.PreviousPosition.x <= field.Position.x)
                        {
                            return 3;
                        }
                        return 1;
                    }
                }
            }
            return movement.PreviousDirection;
        }
    }
}
