/*
 * Flies a police field to its target in a single tween. It clips the field at its previous cell,
 * then picks the animation type from the distance. Update tracks elapsed time for two timed
 * events. Shortly before landing it removes the police light and triggers the finish animation.
 * Soon after take-off it adds a glow strip that follows the field. On completion AutoRunController
 * takes over the field before the stored callback runs.
 */
using Welnevan.Controller.Utils;
using System;
using Welnevan.Controller.Services.TweenService;
using UnityEngine;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.View;
using Welnevan.Model;

namespace Welnevan.Controller.Services.Game.View.Move
{
    public class PoliceMove : BaseMove, IMove
    {
        protected IFieldModel FieldModel;

        private Action OnComplete;
        private AnimationReference.AnimationType animationType;
        private int diff;
        private bool wasAnimationFinishCalled;
        private ITween glowTween;
        private GameObject glowGameObject;
        private float duration;
        private float flyDuration;
        private bool wasGlowAdded;

        public PoliceMove(IBoardView view, IFieldModel model): base(view)
        {
            FieldModel = model;
        }

        public void Move(Point position, System.Action onComplete)
        {
            OnComplete = onComplete;
            diff = CalculateDiff(position);
            animationType = AnimationReference.GetPoliceAnimationTypeByDiff(diff);
            AnimateMove(position);
        }

        /// <summary>
        /// The glow has its own tween and pooled object, so they are released apart from the base
        /// tween.
        /// </summary>
        public override void Destroy()
        {
            base.Destroy();
            View.TweenService.Remove(glowTween);
            ClearGlow(glowTween);
        }

        private void AnimateMove(Point position)
        {
            FieldModel.Clip(previousPosition);
            // The flight window is the animation's total time minus 0.4 and 0.3 seconds. For
            // example, a total of 2.0 gives flyDuration 1.3.
            flyDuration = View.AnimationFactoryService.GetTime(animationType) - 0.4f - 0.3f;
            tween = View.TweenService.Move(go, View.PositionProvider.GetPosition(position), animationType, Complete);
            tween.SetOnUpdate(Update);
        }

        private void Complete(ITween tw)
        {
            View.Model.AutoRunController.AutoRun(FieldModel);
            tween = null;
            OnComplete();
        }

        /// <summary>
        /// With flyDuration 1.3, the finish fires once elapsed time passes 1.3 + 0.3 - 0.05 = 1.55.
        /// The glow starts after 0.3 plus the distance offset, for example 0.45 when diff is 9.
        /// </summary>
        private void Update(float deltaTime)
        {
            duration += deltaTime;
            if(!wasAnimationFinishCalled && duration > flyDuration + 0.3f - 0.05f)
            {
                FinishAnimating();
            }
            if(glowGameObject != null)
            {
                glowGameObject.transform.position = go.transform.position;
            }
            if(!wasGlowAdded && duration > 0.3f + GetOffsetByDiff())
            {
                AddGlow();
            }
        }

        private void FinishAnimating()
        {
            wasAnimationFinishCalled = true;
            FieldModel.RemoveStatus(CarStateTypes.POLICE_LIGHT);
            FieldModel.ReplaceAnimation(AnimationHashes.POLICE_FINISH);
        }

        /// <summary>
        /// The glow plays its sprite frames over flyDuration minus the start offset. With 1.3 and
        /// diff 9 it runs 1.15 seconds, and ClearGlow pools it when done.
        /// </summary>
        private void AddGlow()
        {
            glowGameObject = View.PoolService.GetObject("BoosterCleanLine/CleanLineBoost_Light.prefab", true);
            glowGameObject.transform.position = new Vector3(go.transform.position.x, go.transform.position.y, SortOrder.FxPoliceLight);
            glowGameObject.transform.rotation = Quaternion.AngleAxis(GetAngleBasedOnDirection(), Vector3.forward);
            glowGameObject.transform.localScale = new Vector3(GetScaleX(), GetScaleY(), 1);
            glowTween = View.TweenService.SpriteTween(glowGameObject.GetComponent<SpriteRenderer>(), View.SpriteFactoryService.GetPoliceGlowSprites(), flyDuration - GetOffsetByDiff());
            glowTween.SetOnComplete(ClearGlow);
            wasGlowAdded = true;
        }

        private float GetScaleX()
        {
            return View.PositionProvider.GetTileScale() * 3f;
        }

        /// <summary>
        /// The strip is three tiles wide and diff/3 tiles long, so a 9-cell flight gives a length
        /// of 3 tile scales.
        /// </summary>
        private float GetScaleY()
        {
            return View.PositionProvider.GetTileScale() * diff / 3f;
        }

        /// <summary>
        /// UP and any other direction give 0 degrees.
        /// </summary>
        private float GetAngleBasedOnDirection()
        {
            if(FieldModel.Direction == DirectionTypes.DOWN)
            {
                return 180f;
            }
            if(FieldModel.Direction == DirectionTypes.LEFT)
            {
                return 90f;
            }
            if(FieldModel.Direction == DirectionTypes.RIGHT)
            {
                return 270f;
            }
            return 0f;
        }

        /// <summary>
        /// Its signature matches the tween completion callback. Destroy also calls it to return the
        /// glow object to the pool.
        /// </summary>
        private void ClearGlow(ITween tween)
        {
            glowTween = null;
            if(glowGameObject != null)
            {
                View.PoolService.SetObject(glowGameObject);
                glowGameObject = null;
            }
        }

        /// <summary>
        /// Longer flights wait longer before the glow appears: 0.15 for diff 9 or more, 0.125 for
        /// 8, 0.1 for 6–7 and 0.05 below 6.
        /// </summary>
        private float GetOffsetByDiff()
        {
            if(diff >= 9)
            {
                return 0.15f;
            }
            else if(diff >= 8)
            {
                return 0.125f;
            }
            else if(diff >= 6)
            {
                return 0.1f;
            }
            return 0.05f;
        }
    }
}
