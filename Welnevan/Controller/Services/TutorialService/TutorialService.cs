using Welnevan.Model.Tutorial;

namespace Welnevan.Controller.Services.TutorialService
{
    /// <summary>
    /// The tutorial's drawing tools (the helper hand and the blend over the board) and the tutorial
    /// windows of the levels, as the settings name them (one window at most for a board).
    /// </summary>
    public class TutorialService : ITutorialService
    {
        private readonly ICarServices Services;

        public IBlendDrawer BlendDrawer { get; private set; }

        public IHandDrawer HandDrawer { get; private set; }

        public TutorialService(ICarServices services)
        {
            Services = services;
            // Both drawers draw from the same pool service.
            BlendDrawer = new BlendDrawer(services.PoolService, services.LayerService);
            HandDrawer = new HandDrawer(services.PoolService);
        }

        /// <summary>Clears what a tutorial left drawn.</summary>
        public void Init()
        {
            // Both Undraw calls do nothing when nothing is drawn, so Init can always be called.
            HandDrawer.Undraw();
            BlendDrawer.Undraw();
        }

        public TutorialPopupData GetTutorialPopupData(int boardId)
        {
            // The settings look the popup up by board id.
            return Services.SettingsService.GetPopupTutorial(boardId);
        }
    }
}
