using UnityEngine;

using Welnevan.Controller.Services;
using Welnevan.View.Game.Background;

namespace Welnevan.View {
    /// <summary>
    /// The MiniEpisode Game View.
    /// </summary>
    [ViewVisibleElements(new[] { "SettingsRingButton" })]
    public class MiniEpisodeGameView : GameView, IMiniEpisodeGameView {

        /// <summary>
        /// Creates a mini episode game view
        /// </summary>
        /// <param name="services">The System Services.</param>
        public MiniEpisodeGameView(IApplicationServices services)
            : base(services) { }

        ///<inheritdoc/>
        protected override Destroyable CreateBackground() {
            // Mini episode games use their own background, built on this view's transform.
            return new MiniEpisodeGameBackground(Services, go.transform);
        }


        /// <inheritdoc />
        protected override bool CantBack() {
            // Fixed at true for every mini episode game, regardless of board or game state.
            return true;
        }
    }
}
