/*
 * Plays idle animations on board units one at a time, spaced out so they don't all start together.
 * Refresh must run first: it gathers the matching units in shuffled order and queues those not
 * already animating. Each Update counts down a shared spacing timer and the per-unit timers,
 * returns finished units to the queue and drops units flagged ForceStop. Once the spacing runs
 * out, it starts one randomly picked queued unit. Subclasses choose the units, timings and
 * animation, and the car controller also drives one extra controller for the level's target kind.
 */
using System;
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.Controller.IdleTarget;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Model;
using Welnevan.View;
using UnityEngine;
using Welnevan.Utils;

namespace Welnevan.Controller.Services.Game.Controller
{
    public abstract class AbstractIdleAnimationController
    {
        public const float delay = 0.5f;

        protected readonly IBoardModel Model;
        private float time;

        protected readonly List<IFieldModel> AllUnits = new List<IFieldModel>();
        protected readonly List<IFieldModel> ToBeAnimatedUnits = new List<IFieldModel>();

        public abstract Predicate<IFieldModel> Predicate();
        public abstract float GetAnimationDuration();
        public abstract float GetAnimationOffset();
        public abstract int GetAnimation(IFieldModel field);

        public AbstractIdleAnimationController(IBoardModel model)
        {
            Model = model;
        }

        public virtual void Refresh()
        {
            // The first animation starts after the 0.5 s delay. Units already animating stay out
            // of the queue and re-enter it when their own timer ends.
            time = delay;
            ToBeAnimatedUnits.Clear();
            AllUnits.Clear();
            // Seeded with the current millisecond, so the order differs between refreshes.
            List<IFieldModel> units = Model.FinderModule.FindFields(Predicate()).ShuffleFY(DateTime.Now.Millisecond);
            int i = 0;
            for (int length = units.Count; i < length; i++)
            {
                IFieldModel unit = units[i];
                if (unit.IdleAnimation == null)
                {
                    unit.IdleAnimation = new IdleAnimation();
                }

                unit.IdleAnimation.ForceStop = false;
                AllUnits.Add(unit);
                if (!unit.IdleAnimation.IsAnimating)
                {
                    ToBeAnimatedUnits.Add(unit);
                }
            }
        }

        public virtual void Update(float deltaTime)
        {
            time -= deltaTime;
            UpdateUnitTimes(deltaTime);
            IFieldModel fieldModel = GetFieldToAnimate(GetAnimationOffset());
            if (fieldModel != null)
            {
                fieldModel.IdleAnimation.Time = GetAnimationDuration();
                fieldModel.ReplaceAnimation(GetAnimation(fieldModel));
            }
        }

        /// <summary>
        /// Direction 1, 3 and 4 map to the left, right and up idle animations; 2 and any other
        /// value give the down one.
        /// </summary>
        public int GetAnimationByDirection(int direction)
        {
            if (direction == 1)
            {
                return AnimationHashes.IDLE_LEFT;
            }

            if (direction == 3)
            {
                return AnimationHashes.IDLE_RIGHT;
            }

            if (direction == 4)
            {
                return AnimationHashes.IDLE_UP;
            }

            return AnimationHashes.IDLE_DOWN;
        }

        private IFieldModel GetFieldToAnimate(float animationOffset)
        {
            IFieldModel result = null;
            if (ToBeAnimatedUnits.Count > 0 && time < 0f)
            {
                // The gap before the next start is the offset divided by all units, e.g. 2.5 s
                // over 5 units gives 0.5 s.
                time = animationOffset / (float)AllUnits.Count;
                int index = UnityEngine.Random.Range(0, ToBeAnimatedUnits.Count);
                result = ToBeAnimatedUnits[index];
                ToBeAnimatedUnits.RemoveAt(index);
                result.IdleAnimation.IsAnimating = true;
            }

            return result;
        }

        private void UpdateUnitTimes(float deltaTime)
        {
            // Walks backwards because StopAnimation removes the current index from AllUnits.
            for (int i = AllUnits.Count - 1; i >= 0; i--)
            {
                IFieldModel fieldModel = AllUnits[i];
                IdleAnimation idleAnimation = fieldModel.IdleAnimation;
                if (idleAnimation.ForceStop)
                {
                    StopAnimation(i, fieldModel, idleAnimation);
                    continue;
                }

                if (idleAnimation.IsAnimating)
                {
                    UpdateAnimationTime(deltaTime, fieldModel, idleAnimation);
                }
            }
        }

        /// <summary>
        /// A unit in mid-animation gets the stop animation, while one still waiting is taken out of
        /// the queue instead. Either way it leaves the rotation until the next Refresh.
        /// </summary>
        private void StopAnimation(int i, IFieldModel fieldModel, IdleAnimation animation)
        {
            AllUnits.RemoveAt(i);
            if (animation.IsAnimating)
            {
                fieldModel.ReplaceAnimation(AnimationHashes.IDLE_STOP);
            }
            else
            {
                ToBeAnimatedUnits.Remove(fieldModel);
            }

            animation.IsAnimating = false;
        }

        private void UpdateAnimationTime(float deltaTime, IFieldModel fieldModel, IdleAnimation idleAnimation)
        {
            idleAnimation.Time -= deltaTime;
            // Once its duration runs out, the unit is queued again for another random pick.
            if (!(idleAnimation.Time <= 0f))
            {
                return;
            }

            idleAnimation.IsAnimating = false;
            ToBeAnimatedUnits.Add(fieldModel);
        }
    }

    /// <summary>
    /// Animates cars with a 0.583 s idle spread over 2.5 s. It forwards Refresh, Update and Destroy
    /// to a target controller when the level's target is an ambulance, train, tram or wreck; other
    /// targets get no extra controller.
    /// </summary>
    public class IdleAnimationController : AbstractIdleAnimationController, IIdleAnimationController, Updatable, Destroyable
    {
        public IIdleAnimationController TargetAnimator { get; set; }

        public IdleAnimationController(IBoardModel model)
            : base(model)
        {
            CreateTargetController(model);
        }

        public override Predicate<IFieldModel> Predicate()
        {
            return delegate(IFieldModel f)
            {
                return f.IsTypeOf(FIELDS.Car);
            };
        }

        public override float GetAnimationDuration()
        {
            return 0.583f;
        }

        public override float GetAnimationOffset()
        {
            return 2.5f;
        }

        public override int GetAnimation(IFieldModel field)
        {
            return AnimationHashes.IDLE;
        }

        public override void Refresh()
        {
            base.Refresh();
            if (TargetAnimator != null)
            {
                TargetAnimator.Refresh();
            }
        }

        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);
            if (TargetAnimator != null)
            {
                TargetAnimator.Update(deltaTime);
            }
        }

        /// <summary>
        /// Only forwards to the target controller; the car lists are left as they are.
        /// </summary>
        public void Destroy()
        {
            if (TargetAnimator != null)
            {
                TargetAnimator.Destroy();
            }
        }

        private void CreateTargetController(IBoardModel model)
        {
            if (model.Target.isAmbulance())
            {
                TargetAnimator = new AmbulanceIdleAnimationController(model);
            }
            else if (model.Target.isTrain() || model.Target.isTram())
            {
                TargetAnimator = new TrainIdleAnimationController(model);
            }
            else if (model.Target.isWreck())
            {
                TargetAnimator = new WreckIdleAnimationController(model);
            }
        }
    }
}
