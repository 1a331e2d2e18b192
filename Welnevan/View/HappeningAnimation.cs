/*
 * Base for happening animations that drive an existing game object. The constructor stores the
 * completion callback, the object and the services. Subclasses call ShowDefaultView to place the
 * avatar and mark stage icons, then call OnComplete from Animate.
 */
using System;
using UnityEngine;

using Welnevan.Controller.Services;

namespace Welnevan.View {
    /// <summary>
    /// A Happening Animation
    /// </summary>
    public abstract class HappeningViewAnimaton : BaseGui {
        /// <summary>
        /// Application Services.
        /// </summary>
        protected readonly ICarServices Services;

        /// <summary>
        /// OnComplete Callback
        /// </summary>
        protected readonly Action OnComplete;

        /// <summary>
        /// Animate the animation
        /// </summary>
        public abstract void Animate();


        /// <summary>
        /// Constructor
        /// </summary>
        protected HappeningViewAnimaton(Action onComplete, GameObject gameObject, ICarServices services)
            : base(services.AudioService) {
            OnComplete = onComplete;
            // Set here because subclass constructors call ShowDefaultView right after this base
            // constructor, and it works on go's children.
            go = gameObject;
            Services = services;
        }

        /// <summary>
        /// Show the default view
        /// </summary>
        protected void ShowDefaultView(int value) {
            // The avatar position is clamped to Position4, so a value of 7 places it at Position4
            // and 2 places it at Position2.
            getChild("Avatar").position = getChild(string.Format("Position{0}", Math.Min(4, value))).position;

            // Icons below value get the win trigger and the icon equal to value gets the current
            // trigger; later icons are left alone, and a value of 5 or more marks all five as won.
            for (int i = 0; i < 5; i++) {
                if (value == i) {
                    getChild(string.Format("Icon_Stage{0}", i)).GetComponent<Animator>().SetTrigger(Welnevan.Model.AnimationHashes.EVENT_ICON_CURRENT_STATE);
                } else if (i < value) {
                    getChild(string.Format("Icon_Stage{0}", i)).GetComponent<Animator>().SetTrigger(Welnevan.Model.AnimationHashes.EVENT_ICON_WIN_STATE);
                }
            }
        }
    }
}
