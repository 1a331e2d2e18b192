/*
 * Shows a happening's stage progress as soon as it is constructed. Animate plays nothing and
 * finishes at once.
 */
using System;
using UnityEngine;

using Welnevan.Controller.Services;

namespace Welnevan.View {
    /// <summary>
    /// Default Happening View Animation
    /// </summary>
    public class DefaultHappeningViewAnimation : HappeningViewAnimaton {

        /// <summary>
        /// Constructor.
        /// </summary>
        public DefaultHappeningViewAnimation(Action onComplete, GameObject gameObject, ICarServices services, int current)
            : base(onComplete, gameObject, services) {
            ShowDefaultView(current);
        }

        /// <inheritdoc />
        public override void Animate() {
            // Calls the callback synchronously, so completion happens before Animate returns.
            OnComplete();
        }
    }
}
