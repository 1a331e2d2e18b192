using Welnevan.Controller.Services;
using UnityEngine;

namespace Welnevan.View
{
    /// <summary>
    /// The map of the episodes, the view the game comes back to. Shown, it loads the maps around
    /// the position the map service starts at and enters the map (the map entrance's actions:
    /// avatar, unlocks, scrolling, opening the next level); destroyed, it leaves the map.
    /// The back key on the map asks whether to quit the app.
    /// </summary>
    [ViewVisibleElements(new[] { "TopBar", "TopCoin", "SettingsButton", "SpinIcon", "KeyIcon", "StarRaceIcon", "PromoIcon",
        "HappeningIcon", "MiniEpisodeIcon", "FreeBoostIcon", "MegaBoostIcon", "InviteIcon", "FbInviteIcon", "MessageIcon" })]
    public class MapView : BaseGui, IMapView
    {
        public const string GoName = "MapView";

        private readonly ICarServices Services;
        private bool shown;

        public MapView(ICarServices services) : base(services.AudioService)
        {
            Services = services;
            go = new GameObject(GoName);
        }

        public void Show()
        {
            // A second Show does nothing until Destroy, so OnEnter runs once for each showing.
            if (shown)
            {
                return;
            }
            shown = true;

            var mapService = Services.MapService;
            // The map to load is picked from the start position after MinMaxPosition, not from the
            // raw start position.
            var y = mapService.MinMaxPosition(mapService.StartPosition);
            mapService.MapManager.Refresh(MapPositionProvider.MapIndexAt(y));
            // The maps around the start begin loading before the entrance's actions run.
            mapService.OnEnter();
        }

        public CarViewType Back()
        {
            return CarViewType.QuitAppPopup;
        }

        public override void Destroy()
        {
            // OnExit runs only after a Show, pairing it with OnEnter.
            if (shown)
            {
                shown = false;
                Services.MapService.OnExit();
            }
            base.Destroy();
        }
    }
}
