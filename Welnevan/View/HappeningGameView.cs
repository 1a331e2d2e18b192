using UnityEngine;

using Welnevan.Controller.Services;
using Welnevan.View.Game.Background;

namespace Welnevan.View {
    /// <summary>
    /// The Happening Game View.
    /// </summary>
    [ViewVisibleElements(new[] { "SettingsRingButton" })]
    public class HappeningGameView : GameView {

        /// <summary>
        /// Creates a happening game view
        /// </summary>
        /// <param name="services">The System Services.</param>
        public HappeningGameView(IApplicationServices services)
            : base(services) { }

        ///<inheritdoc/>
        protected override Destroyable CreateBackground() {
            // The background is parented under this view's root transform.
            return new HappeningGameBackground(Services, go.transform);
        }

        /// <inheritdoc />
        protected override bool CantBack() {
            // The back key never leaves a happening game; Back returns None.
            return true;
        }
    }
}
