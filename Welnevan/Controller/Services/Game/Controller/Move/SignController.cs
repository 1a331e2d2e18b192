using System;
using System.Collections.Generic;
using Welnevan.Controller.Services.AudioService;
using Welnevan.Controller.Services.EventService;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Services.Game.View.Hit;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using Welnevan.View;
using Welnevan.View.Game;
using UnityEngine;

namespace Welnevan.Controller.Services.Game.Controller.Move
{
    /**
     * Контроллер машинок стоящих в режиме ожидания запуска. 
     */
    public class SignController : ISignController, Destroyable
    {
        /// <summary>
        /// Count of directions cycled by the direction index, which runs from 0 to 3 into
        /// CarConfig.MoveOrder.
        /// </summary>
        private const int directionCount = 4;
        private readonly IMoveStrategy CarMoveStrategy;
        private readonly IBoardModel Model;
        private readonly IBoardView View;
        public bool InProgress {get; private set;}

        public ISignHelper SignHelper { get; set; }

        private int direction;
        private int checkedDirectionCount;
        private bool canMove;

        public SignController(IBoardModel model, IBoardView view)
        {
            Model = model;
            View = view;
            CarMoveStrategy = model.MoveController.CarMoveStrategy;
            SignHelper = new SignHelper(model);
            canMove = true;
        }

        /// <summary>
        /// Stays false after a full pass finds nothing, until Reset is called.
        /// </summary>
        public bool Check()
        {
            return SignHelper.IsAnySign && canMove;
        }

        public void Reset()
        {
            canMove = true;
        }

        /// <summary>
        /// MoveOneByOne is subscribed to the locker's OnUnlocked, so each batch of car moves
        /// triggers the next direction check once the board unlocks.
        /// </summary>
        public void Move()
        {
            View.Locker.OnUnlocked += MoveOneByOne;
            InProgress = true;
            MoveOneByOne();
        }

        public int GetDirection(Point position)
        {
            return SignHelper.GetDirection(position);
        }

        public void Destroy()
        {
            if (InProgress)
            {
                View.Locker.OnUnlocked -= MoveOneByOne;
            }
        }

        /// <summary>
        /// Reads cars for the current direction index, then advances the index so the next call
        /// looks at the following direction. The pass ends after four consecutive empty directions.
        /// Because finding cars resets the count, the pass continues as long as cars keep leaving.
        /// </summary>
        private void MoveOneByOne()
        {
            List<IFieldModel> fields = GetCarsOnSignsByDirection();
            SetNextDirection();
            if (fields.Count > 0)
            {
                MoveCarFields(fields);
            }
            else
            {
                checkedDirectionCount++;

                if (checkedDirectionCount < directionCount)
                {
                    MoveOneByOne();
                }
                else
                {
                    ResetCheckedDirectionCount();
                    View.Locker.OnUnlocked -= MoveOneByOne;
                    InProgress = false;
                    canMove = false;
                    // A paired Increase and Decrease on the locker after unsubscribing.
                    View.Locker.Increase("SignController:MoveOneByOne");
                    View.Locker.Decrease("SignController:MoveOneByOne");
                }
            }
        }

        private List<IFieldModel> GetCarsOnSignsByDirection()
        {
            List<IFieldModel> fields = new List<IFieldModel>();

            List<ITileModel> signs = SignHelper.GetTilesByDirection(CarConfig.MoveOrder[direction]);
            for (int i = 0; i < signs.Count; i++)
            {
                if (CheckTileForSign(signs[i]))
                {
                    AddTileIfCan(fields, signs[i]);
                }
            }
            return fields;
        }

        /// <summary>
        /// Accepts a field that is not sleeping, blocked or under tarpaulin and is a car or runner.
        /// A target field qualifies too, but only when the level's target is an ambulance.
        /// </summary>
        private bool CheckTileForSign(ITileModel tileModel)
        {
            return tileModel.Model != null &&
                   !tileModel.Model.HasState(CarStateTypes.SLEEP) &&
                   !tileModel.Model.HasState(CarStateTypes.BLOCKED) &&
                   !tileModel.Model.HasState(CarStateTypes.TARPAULIN) &&
                   (
                       tileModel.Model.IsTypeOf(FIELDS.Car) ||
                       tileModel.Model.IsTypeOf(FIELDS.Runner) ||
                       (
                           Model.Target.isAmbulance() &&
                           tileModel.Model.IsTypeOf(FIELDS.Target)
                       )
                   );
        }

        /// <summary>
        /// A car is launched only if the cell ahead in its own direction is empty or off the board.
        /// </summary>
        private void AddTileIfCan(List<IFieldModel> fields, ITileModel tile)
        {
            Point nextPosition = Model.FinderModule.Helper.GetNextPosition(tile.Position, tile.Model.Direction);
            if (Model.IsTileEmpty(nextPosition.x, nextPosition.y) ||
                Model.BoundsModule.IsOutOfBounds(nextPosition))
            {
                fields.Add(tile.Model);
            }
        }

        /// <summary>
        /// Each car is handed to the car move strategy in sorted order.
        /// </summary>
        private void MoveCarFields(List<IFieldModel> fields)
        {
            ResetCheckedDirectionCount();
            Sort(fields);
            for (int i = 0; i < fields.Count; i++)
            {
                CarMoveStrategy.Move(fields[i]);
            }
        }

        /// <summary>
        /// Pre-increments the index and wraps it to 0. For example, 3 becomes 4, which is not below
        /// 4, so it becomes 0.
        /// </summary>
        private void SetNextDirection()
        {
            direction = (++direction < directionCount)
                ? direction
                : 0;
        }

        private void ResetCheckedDirectionCount()
        {
            checkedDirectionCount = 0;
        }

        /// <summary>
        /// Sorts by the key at the current index: key 1 by descending y, 2 by descending x, 3 by
        /// ascending y, and 4 by ascending x.
        /// </summary>
        private void Sort(List<IFieldModel> fields)
        {
            int directionKey = CarConfig.MoveOrder[direction];
            if (directionKey == 1)
            {
                fields.Sort(( x, y) => y.Position.y.CompareTo(x.Position.y));
            }
            else if (directionKey == 2)
            {
                fields.Sort(( x, y) => y.Position.x.CompareTo(x.Position.x));
            }
            else if (directionKey == 3)
            {
                fields.Sort(( x, y) => x.Position.y.CompareTo(y.Position.y));
            }
            else if (directionKey == 4)
            {
                fields.Sort(( x, y) => x.Position.x.CompareTo(y.Position.x));
            }
        }
    }
}
