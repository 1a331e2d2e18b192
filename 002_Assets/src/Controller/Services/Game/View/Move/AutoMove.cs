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

        private bool wasBeforeAutoRunCalled = false;
        private bool wasSignChecked = false;

        public AutoMove(IBoardView view, IFieldModel model): base(view)
        {
            FieldModel = model;
        }

        public void Move(Point position, System.Action onComplete)
        {
            OnComplete = onComplete;
            wasSignChecked = false;
            wasBeforeAutoRunCalled = false;
            int diff = CalculateDiff(position);
            AnimateMove(position, diff);
        }

        protected virtual void Complete()
        {
            tween = null;
            OnComplete();
        }

        protected void TurnIfCan()
        {
            int direction = ku.Model.SignController.GetDirection(FieldModel.Position);
            if(direction != 0)
            {
                FieldModel.ReplaceDirection(direction);
            }
        }

        private void AnimateMove(Point position, int diff)
        {
            if(ku.Model.BoundsModule.IsOutOfBounds(position))
            {
                if(!ku.Model.SpawnController.CheckIfFieldWasJustSpawned(FieldModel))
                {
                    ku.Model.SoundController.MainQueuePlayer.CarOut();
                }
                OutOfBoundsMove(position, AnimationReference.GetOutOfBoundsAnimationTypeByDiff(diff));
            }
            else
            {
                ku.Model.SoundController.MainQueuePlayer.CarIn();
                AnimateMove(position, AnimationReference.GetAnimationTypeByDiff(diff), Complete, Update);
            }
        }

        private void OutOfBoundsMove(Point position, AnimationReference.AnimationType type)
        {
            FieldModel.Clip(previousPosition);
            AnimateMove(position, type, OutOfBoundsComplete, OutOfBoundsUpdate);
        }

        private void AnimateMove(Point position, AnimationReference.AnimationType type, Action complete, Action<float> update)
        {
            to = ku.PositionProvider.GetPosition(position);
            from = go.transform.position;
            smokeRotation = GetSmokeRotation(to);
            tween = ku.TweenService.Move(go, to, type, (ITween tw) => 
            {
                complete();
            });
            tween.SetOnUpdate(update);
            SetPreviousPosition(position);
        }

        private void OutOfBoundsComplete()
        {
            ku.Model.AutoRunController.AutoRun(FieldModel);
            Complete();
        }

        private void OutOfBoundsUpdate(float deltaTime)
        {
            Update(deltaTime);
            if(!wasBeforeAutoRunCalled && Vector2.Distance(to, go.transform.position) < ku.PositionProvider.GetFieldSize())
            {
                ku.Model.AutoRunController.BeforeAutoRun(go.transform.position, FieldModel);
                wasBeforeAutoRunCalled = true;
            }
        }

        private void Update(float deltaTime)
        {
            if (Vector2.Distance(from, go.transform.position) > ku.PositionProvider.GetFieldSize())
            {
                SpawnSmoke();
                from = go.transform.position;
            }
            else if (!wasSignChecked && (Vector2.Distance(to, go.transform.position) < ku.PositionProvider.GetFieldSize() / 2))
            {
                if(ku.Model.SignController.GetDirection(FieldModel.Position) != 0)
                {
                    ku.AudioService.Play("sign_turn", 1f);
                }
                wasSignChecked = true;
            }
        }

        private void SpawnSmoke()
        {
            ku.AnimationService
                .GetDriveSmokeAnimation()
                .SetPosition(from)
                .SetScale(ku.PositionProvider.TileScale)
                .SetRotation(smokeRotation)
                .Build();
        }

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
