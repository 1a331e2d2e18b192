/*
 * Animates one train view towards a board cell at a constant speed and calls back when the tween
 * ends. If there is no difference from the previous position, the callback runs at once and no
 * tween is made. When the train first crosses the board edge, the field is clipped at the last
 * in-bounds cell before the tween starts.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Utils;
using System;
using UnityEngine;

namespace Welnevan.Controller.Services.Game.View.Move
{
    public class TrainMove : BaseMove, IMove
    {
        private readonly IFieldModel FieldModel;
        /// <summary>
        /// World units per second; a distance of 1.5 takes 0.75 seconds.
        /// </summary>
        private const float velocity = 2;

        private Action OnComplete;

        public TrainMove(IBoardView view, IFieldModel model) : base(view)
        {
            FieldModel = model;
        }

        public void Move(Point position, Action onComplete)
        {
            OnComplete = onComplete;
            var diff = CalculateDiff(position);
            if (diff == 0)
            {
                onComplete();
            }
            else
            {
                MoveTrain(position);
                // Runs after MoveTrain, so OutOfBoundsMove still sees the old cell as
                // previousPosition.
                SetPreviousPosition(position);
            }
        }

        private void MoveTrain(Point position)
        {
            var outOfBounds = View.Model.BoundsModule.IsOutOfBounds(position);
            if (outOfBounds)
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
            // Only the first step outside clips; later steps from an out-of-bounds cell just move.
            if (!View.Model.BoundsModule.IsOutOfBounds(previousPosition))
            {
                FieldModel.Clip(previousPosition);
            }
            DefaultMove(position);
        }

        private void DefaultMove(Point position)
        {
            Vector2 to = View.PositionProvider.GetPosition(position);
            tween = View.TweenService.MoveTrain(go, to, GetTime(to), OnComplete);
        }

        private float GetTime(Vector2 to)
        {
            return ((to - (Vector2)go.transform.position).magnitude) / velocity;
        }
    }
}
