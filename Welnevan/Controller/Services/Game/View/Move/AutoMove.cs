/*
 * Moves an auto-driven vehicle from cell to cell with tweens. Move picks the tween type from the
 * distance to the previous cell. An in-bounds target plays CarIn and runs Update each frame. An
 * out-of-bounds target clips the field at its last cell and plays CarOut unless the field was just
 * spawned. It also calls AutoRunController's BeforeAutoRun near the end and AutoRun on completion.
 * Update leaves a smoke puff every field length travelled and, once per move, plays the turn sound
 * close to a cell with a sign. Subclasses extend Complete.
 */
using UnityEngine;
using Welnevan.Controller.Utils;
using System;
using Welnevan.Controller.Services.TweenService;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.View;

namespace Welnevan.Controller.Services.Game.View.Move
{
    public abstract class AutoMove : BaseMove
    {
        protected IFieldModel FieldModel;
        
        private float smokeRotation;
        private Vector2 from;
        private Vector2 to;

        private Action OnComplete;

        /// <summary>
        /// Both flags make their once-per-move actions fire at most once, and Move resets them.
        /// </summary>
        private bool wasBeforeAutoRunCalled = false;
        private bool wasSignChecked = false;

        public AutoMove(IBoardView view, IFieldModel model): base(view)
        {
            FieldModel = model;
        }

        /// <summary>
        /// The distance must be worked out before AnimateMove, because AnimateMove overwrites
        /// previousPosition with the target.
        /// </summary>
        public void Move(Point position, System.Action onComplete)
        {
            OnComplete = onComplete;
            wasSignChecked = false;
            wasBeforeAutoRunCalled = false;
            int diff = CalculateDiff(position);
            AnimateMove(position, diff);
        }

        /// <summary>
        /// The tween is cleared before the callback, since the callback may start the next move.
        /// </summary>
        protected virtual void Complete()
        {
            tween = null;
            OnComplete();
        }

        /// <summary>
        /// A sign direction of 0 means there is no sign at the field's cell, and the direction is
        /// left unchanged.
        /// </summary>
        protected void TurnIfCan()
        {
            int direction = View.Model.SignController.GetDirection(FieldModel.Position);
            if(direction != 0)
            {
                FieldModel.ReplaceDirection(direction);
            }
        }

        private void AnimateMove(Point position, int diff)
        {
            if(View.Model.BoundsModule.IsOutOfBounds(position))
            {
                if(!View.Model.SpawnController.CheckIfFieldWasJustSpawned(FieldModel))
                {
                    View.Model.SoundController.MainQueuePlayer.CarOut();
                }
                OutOfBoundsMove(position, AnimationReference.GetOutOfBoundsAnimationTypeByDiff(diff));
            }
            else
            {
                View.Model.SoundController.MainQueuePlayer.CarIn();
                AnimateMove(position, AnimationReference.GetAnimationTypeByDiff(diff), Complete, Update);
            }
        }

        /// <summary>
        /// previousPosition has not yet been updated here, so the clip happens at the last cell the
        /// vehicle was on.
        /// </summary>
        private void OutOfBoundsMove(Point position, AnimationReference.AnimationType type)
        {
            FieldModel.Clip(previousPosition);
            AnimateMove(position, type, OutOfBoundsComplete, OutOfBoundsUpdate);
        }

        /// <summary>
        /// from and to are captured before the tween starts. from marks the last smoke point, and
        /// the smoke angle is fixed for the whole move.
        /// </summary>
        private void AnimateMove(Point position, AnimationReference.AnimationType type, Action complete, Action<float> update)
        {
            to = View.PositionProvider.GetPosition(position);
            from = go.transform.position;
            smokeRotation = GetSmokeRotation(to);
            tween = View.TweenService.Move(go, to, type, (ITween tw) => 
            {
                complete();
            });
            tween.SetOnUpdate(update);
            SetPreviousPosition(position);
        }

        private void OutOfBoundsComplete()
        {
            View.Model.AutoRunController.AutoRun(FieldModel);
            Complete();
        }

        /// <summary>
        /// BeforeAutoRun fires once, on the first frame the object is within one field length of
        /// its off-board target.
        /// </summary>
        private void OutOfBoundsUpdate(float deltaTime)
        {
            Update(deltaTime);
            if(!wasBeforeAutoRunCalled && Vector2.Distance(to, go.transform.position) < View.PositionProvider.GetFieldSize())
            {
                View.Model.AutoRunController.BeforeAutoRun(go.transform.position, FieldModel);
                wasBeforeAutoRunCalled = true;
            }
        }

        /// <summary>
        /// The sign check is an else branch, so it is skipped on a frame that spawns smoke. It
        /// fires within half a field of the target.
        /// </summary>
        private void Update(float deltaTime)
        {
            if (Vector2.Distance(from, go.transform.position) > View.PositionProvider.GetFieldSize())
            {
                SpawnSmoke();
                from = go.transform.position;
            }
            else if (!wasSignChecked && (Vector2.Distance(to, go.transform.position) < View.PositionProvider.GetFieldSize() / 2))
            {
                if(View.Model.SignController.GetDirection(FieldModel.Position) != 0)
                {
                    View.AudioService.Play("sign_turn", 1f);
                }
                wasSignChecked = true;
            }
        }

        private void SpawnSmoke()
        {
            View.AnimationService
                .GetDriveSmokeAnimation()
                .SetPosition(from)
                .SetScale(View.PositionProvider.TileScale)
                .SetRotation(smokeRotation)
                .Build();
        }

        /// <summary>
        /// Horizontal movement wins over vertical. Moving right gives 180, moving up (higher world
        /// y) gives 270, moving down gives 90, and moving left or not moving gives 0.
        /// </summary>
        private float GetSmokeRotation(Vector2 to)
        {
            if(to.x > go.transform.position.x)
            {
                return 180f;
            }
            if(to.y > go.transform.position.y)
            {
                return 270f;
            }
            if(to.y < go.transform.position.y)
            {
                return 90f;
            }
            return 0f;
        }
    }
}
