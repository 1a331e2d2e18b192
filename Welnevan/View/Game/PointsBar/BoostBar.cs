/*
 * Drives a boost fill bar that eases linearly toward a target over a fixed duration and can play
 * an extra-boost animation. SetProgress records the start and target values and starts a per-frame
 * tween only if none is running, so a call during an ease restarts it from the current fill. While
 * the garage is not fully unlocked, the bar is hidden and a padlock click toggles a
 * GarageTipPanel. Destroy resets the fill, stops the tween, removes listeners and destroys the
 * tip.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Controller.Services.TweenService;
using Welnevan.Model;
using System;
using UnityEngine;

namespace Welnevan.View.Game.PointsBar
{
    public class BoostBar : BaseGui, IBoostBar
    {
        public GameObject GameObject { get; set; }

        public const float duration = 0.5f;
        /// <summary>
        /// This is the fill that progress 1 maps to; for example, SetProgress(0.5) targets 0.455.
        /// </summary>
        public const float MaxFill = 0.91f;

        private readonly IApplicationServices Services;
        private readonly UnityEngine.UI.Image FillImage;
        private readonly Animator Animator;
        private readonly IFxComponent Fx;
        private readonly IGarageTipPanel Tip;

        private ITween tween;

        private float targetValue;
        private float startValue;
        private float time;

        public BoostBar(Transform transform, IApplicationServices services) : base(services.AudioService)
        {
            Services = services;
            go = transform.gameObject;
            FillImage = getPlaceholder("Score/Scrollbar/Mask");
            Animator = transform.GetComponent<Animator>();
            Fx = transform.GetComponent<FxComponent>();
            if (Services.UnlockService.Garage.State != UnlockState.Full)
            {
                Animator.SetTrigger(AnimationHashes.HIDE);
                // The tip exists only for a locked garage, so Destroy checks it for null.
                Tip = new GarageTipPanel(services);
                addOnClickEvent("Padlock", Tip.Clicked);
            }
            SetFillAmount(0);
        }

        public override void Destroy()
        {
            SetFillAmount(0);
            RemoveTween();
            RemoveListeners();
            if (Tip != null)
            {
                Tip.Destroy();
            }
        }

        public void SetProgress(float value)
        {
            targetValue = value * MaxFill;
            startValue = FillImage.fillAmount;
            // Resetting time restarts the full duration from the current fill toward the new
            // target.
            time = 0;
            if (tween == null)
            {
                // Update runs each tick until RemoveTween removes the tween when the ease
                // completes.
                tween = Services.TweenService.DummyUpdate(-1, Update);
            }
        }

        public void ExtraBoost(Action finish)
        {
            // The bar is emptied before the animation. finish runs when the Fx reports that the
            // ExtraBoost clip has completed.
            SetFillAmount(0);
            Animator.SetTrigger(AnimationHashes.EXTRA_BOOST);
            Fx.SetCompletedCallback("ExtraBoost", go =>
            {
                finish();
            });
        }

        private void Update(float deltatime)
        {
            time += deltatime;
            if (time < duration)
            {
                // Linear interpolation: with start 0.2, target 0.6 and time 0.25, the fill is 0.2
                // + 0.5 × 0.4 = 0.4.
                SetFillAmount(startValue + time / duration * (targetValue - startValue));
            }
            else
            {
                // Once time reaches the duration, the fill snaps to the target so overshoot never
                // shows, and the tween stops.
                SetFillAmount(targetValue);
                RemoveTween();
            }
        }

        private void SetFillAmount(float value)
        {
            FillImage.fillAmount = value;
        }

        private void RemoveTween()
        {
            if (tween != null)
            {
                Services.TweenService.Remove(tween);
                tween = null;
            }
        }
    }
}
