/*
 * Builds and fronts the animators used when board items are collected: one car trail animator and
 * one target animator whose class follows the level's target type. Callers go through
 * AnimateTarget and AnimateCar. Every target animator shares AbstractFlyAnimationController, which
 * caches the GUI target position on first use and launches a pooled FlyAnimator from a board
 * position to it. The same base adds one to target progress each time a sprite arrives.
 */
using System;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Utils;
using Welnevan.Controller.Utils.Pool;
using Welnevan.Model.Game;
using Welnevan.View;
using UnityEngine;

namespace Welnevan.Controller.Services.Game.Controller.FlyAnimation
{
    public class FlyAnimationController : IFlyAnimationController
    {
        public ITargetFlyAnimationController TargetAnimator;
        public ICarAnimationController CarAnimator;

        private readonly IBoardView View;
        private readonly IBoardModel Model;

        public FlyAnimationController(IBoardView view, IBoardModel model)
        {
            View = view;
            Model = model;

            CreateControllers();
        }

        public void AnimateTarget(Point position)
        {
            TargetAnimator.Animate(position);
        }

        public void AnimateCar(Vector2 position, string color, Action onComplete)
        {
            CarAnimator.Animate(position, color, onComplete);
        }

        public void Destroy()
        {
            if (TargetAnimator != null)
                TargetAnimator.Destroy();
            CarAnimator.Destroy();
        }

        #region Private Methods

        private void CreateControllers()
        {
            CarAnimator = new CarAnimationController(View);
            CreateTargetController();
        }

        /// <summary>
        /// The first matching check wins, in the order written; if the target matches none,
        /// TargetAnimator stays null, which is why Destroy checks it.
        /// </summary>
        private void CreateTargetController()
        {
            if (Model.Target.isAmbulance())
                TargetAnimator = new AmbulanceFlyAnimationController(View, Model);
            else if (Model.Target.isTrain())
                TargetAnimator = new TrainFlyAnimationController(View, Model);
            else if (Model.Target.isTram())
                TargetAnimator = new TramFlyAnimationController(View, Model);
            else if (Model.Target.isBin())
                TargetAnimator = new BinFlyAnimationController(View, Model);
            else if (Model.Target.isTire())
                TargetAnimator = new TireFlyAnimationController(View, Model);
            else if (Model.Target.isBalloon())
                TargetAnimator = new BalloonFlyAnimationController(View, Model);
            else if (Model.Target.isWreck())
                TargetAnimator = new WreckFlyAnimationController(View, Model);
            else if (Model.Target.isSnow())
                TargetAnimator = new SnowFlyAnimationController(View, Model);
            else if (Model.Target.isGrass())
                TargetAnimator = new GrassFlyAnimationController(View, Model);
            else if (Model.Target.isColorTarget())
                TargetAnimator = new ColorTargetFlyAnimationController(View, Model);
        }


        #endregion Private Methods
    }

    public abstract class AbstractFlyAnimationController : ITargetFlyAnimationController
    {
        protected readonly IBoardView View;
        protected readonly IBoardModel Model;

        /// <summary>
        /// The GUI target position is read on the first Animate and then kept for every later
        /// flight.
        /// </summary>
        private bool isTargetPositionSet = false;
        public Vector3 targetPosition;

        protected AbstractFlyAnimationController(IBoardView view, IBoardModel model)
        {
            View = view;
            Model = model;
        }

        public abstract void Animate(Point position);
        public virtual void Destroy()
        {
        }

        /// <summary>
        /// SetTargetPositionIfShould must run before targetPosition is read; subclasses that read
        /// targetPosition after calling this rely on that order.
        /// </summary>
        protected void Animate(Vector2 position)
        {
            SetTargetPositionIfShould();
            // The destination is the cached position plus the subclass offset, and
            // IncreaseProgress is passed as the arrival callback.
            Pool<FlyAnimator>.Create().Animate(View, SpritePath(), position, targetPosition + TargetPositionOffset(), IncreaseProgress);
        }

        protected abstract Vector3 TargetPositionOffset();

        private string SpritePath()
        {
            return Model.Target.Sprite;
        }

        /// <summary>
        /// Runs when a sprite reaches its destination. Example: with Total 5, Current 4 becomes 5,
        /// and a further arrival increments to 6 then clamps back to 5, so the GUI never shows more
        /// than Total.
        /// </summary>
        protected void IncreaseProgress()
        {
            ProgressModel progress = Model.TargetController.Strategy.Progress;
            progress.Current = Mathf.Min(++progress.Current, progress.Total);
            View.GuiView.UpdateProgress(progress.Current);
        }

        private void SetTargetPositionIfShould()
        {
            if (isTargetPositionSet) return;

            targetPosition = View.GuiView.TargetPosition;
            isTargetPositionSet = true;
        }
    }
}
