/*
 * Launches trail effects from the ribbon panel's car position to a board point and reports
 * completion on a fixed timer. Each Animate starts a pooled TrailAnimator that stays in Animators
 * until it reports back. It also schedules the caller's onComplete after 0.3 s, independent of how
 * long the trail itself takes. Destroy disposes every trail still listed and removes the pending
 * delay.
 */
using System;
using System.Collections.Generic;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Utils.Pool;
using Welnevan.Controller.Services.TweenService;
using UnityEngine;

namespace Welnevan.Controller.Services.Game.Controller.FlyAnimation
{
    public class CarAnimationController : ICarAnimationController
    {
        public const float completeDelay = .3f;

        public readonly IList<ITrailAnimator> Animators = new List<ITrailAnimator>();

        private readonly IBoardView View;

        private ITween tween;

        public CarAnimationController(IBoardView view)
        {
            View = view;
        }

        public void Animate(Vector2 position, string color, Action onComplete)
        {
            // The animator reports back through OnAnimatorFinished, so Animators holds only trails
            // that are still running.
            Animators.Add(Pool<TrailAnimator>.Create().Init(View).Animate(color,
                View.PositionProvider.TileScale, View.GuiView.RibbonPanel.CarPosition, position, OnAnimatorFinished));

            tween = View.TweenService.Delay(completeDelay, t =>
            {
                tween = null;
                onComplete();
            });
        }

        public void Destroy()
        {
            for (int i = 0; i < Animators.Count; i++)
                Animators[i].Dispose();

            Animators.Clear();

            if (tween != null)
                View.TweenService.Remove(tween);
            tween = null;
        }

        /// <summary>
        /// Called by the trail when its effect clip ends; removing it before disposing keeps
        /// Destroy from disposing it a second time.
        /// </summary>
        private void OnAnimatorFinished(ITrailAnimator animator)
        {
            Animators.Remove(animator);
            animator.Dispose();
        }
    }
}
