using Welnevan.Controller.Services;
using Welnevan.View.Game.Background;
using UnityEngine;

namespace Welnevan.View {
    /// <summary>
    /// The Default Game View.
    /// </summary>
    [ViewVisibleElements(new[] { "SettingsRingButton" })]
    public class DefaultGameView : GameView {
        private readonly string BackgroundPrefab;

        /// <summary>
        /// Creates a default game view.
        /// </summary>
        /// <param name="services">The System Services.</param>
        /// <param name="backgroundPrefab">The background prefab.</param>
        public DefaultGameView(IApplicationServices services, string backgroundPrefab)
            : base(services) {
            // Each view keeps the background prefab name it was built with.
            BackgroundPrefab = backgroundPrefab;
        }

        ///<inheritdoc/>
        protected override Destroyable CreateBackground() {
            // The background is parented to this view's own transform.
            return new DefaultGameBackground(Services, go.transform, BackgroundPrefab);
        }
    }
}
