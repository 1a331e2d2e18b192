/*
 * Plays a first-loss happening. The constructor shows stage progress at zero, and Animate fires
 * the avatar icon's down trigger, reveals the down particle, then completes.
 */
using System;
using UnityEngine;

using Welnevan.Controller.Services;

namespace Welnevan.View {
    /// <summary>
    /// First Lost Animation for Happenings.
    /// </summary>
    public class FirstLostHappeningViewAnimation : HappeningViewAnimaton {
        /// <summary>
        /// Constructor.
        /// </summary>
        public FirstLostHappeningViewAnimation(Action onComplete, GameObject gameObject, ICarServices services)
            : base(onComplete, gameObject, services) {
            ShowDefaultView(0);
        }

        /// <inheritdoc />
        public override void Animate() {
            getChild("Avatar/Icon").GetComponent<Animator>().SetTrigger(Welnevan.Model.AnimationHashes.DOWN);
            getChild("DownParticle").gameObject.SetActive(true);

            // Runs straight after the trigger, without waiting for the animation to play.
            OnComplete();
        }
    }
}
