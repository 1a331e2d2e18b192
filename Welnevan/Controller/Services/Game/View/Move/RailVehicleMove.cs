/*
 * Moves a rail vehicle at a constant speed of 2 world units per second. A zero-distance move
 * completes at once without a tween. Leaving the board clips the field at its last in-bounds cell;
 * moving while already off-board does not clip again.
 */
using System;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.TweenService;
using Welnevan.Controller.Utils;
using UnityEngine;

namespace Welnevan.Controller.Services.Game.View.Move
{
    public class RailVehicleMove : BaseMove, IMove
    {
        private readonly IFieldModel FieldModel;

        private const float velocity = 2;

        private Action onComplete;      

        public RailVehicleMove(IBoardView view, IFieldModel model): base(view)
        {
            FieldModel = model;
        }

        /// <summary>
        /// previousPosition is updated only after Move, so OutOfBoundsMove still sees the cell
        /// being left.
        /// </summary>
        public void Move(Point position, Action onComplete)
        {
            this.onComplete = onComplete;
            if (CalculateDiff(position) == 0)
            {
                onComplete();
                return;
            }
            Move(position);
            SetPreviousPosition(position);
        }

        private void Move(Point position)
        {
            if (View.Model.BoundsModule.IsOutOfBounds(position))
            {
                OutOfBoundsMove(position);
            }
            else
            {
                DefaultMove(position);
            }
        }

        private void OutOfBoundsMove(Point position)
        {
            if (!View.Model.BoundsModule.IsOutOfBounds(previousPosition))
            {
                FieldModel.Clip(previousPosition);
            }
            DefaultMove(position);
        }

        private void DefaultMove(Point position)
        {
            var to = View.PositionProvider.GetPosition(position);
            tween = View.TweenService.MoveRailVehicle(go, to, GetTime(to), OnComplete);
        }

        private void OnComplete(ITween tw)
        {
            tween = null;
            onComplete();
        }

        /// <summary>
        /// Time equals distance over speed, so 3 units take 1.5 seconds.
        /// </summary>
        private float GetTime(Vector2 to)
        {
            return (to - (Vector2)go.transform.position).magnitude / velocity;
        }
    }
}
