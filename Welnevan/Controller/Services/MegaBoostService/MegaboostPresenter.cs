using Welnevan.Controller.Services.EntranceService;
using Welnevan.Model.Game.Objects;
using Welnevan.Model.Player;

namespace Welnevan.Controller.Services.MegaBoostService
{
    /// <summary>
    /// On entering the map (at the start and on each return), once the megaboost of the player's event is over
    /// (progress Prolong), offers to prolong it for coins: the buy popup, which marks the offer shown.
    /// </summary>
    public class MegaboostPresenter
    {
        private readonly ICarServices Services;

        public MegaboostPresenter(ICarServices services)
        {
            Services = services;
            // The same check is registered for startup and for map entrance, so it runs on the
            // first entry and on every return to the map, both times at the MegaboostPresenter
            // slot of EntranceOrder.
            Services.EntranceService.RegisterStartup(ShowIfPossible, EntranceOrder.MegaboostPresenter);
            Services.EntranceService.RegisterMap(ShowIfPossible, EntranceOrder.MegaboostPresenter);
        }

        /// <summary>
        /// Returns true only when the buy popup was requested, and false on every early exit.
        /// </summary>
        public bool ShowIfPossible()
        {
            var gameState = Services.GameStateService.GameState;
            if (gameState == null || gameState.megaboostProgress.state != MegaboostState.Prolong)
            {
                return false;
            }

            var megaboost = Find(gameState.megaboostProgress.id);
            // No offer is made when the id has no entry in content, or while a boost of the same
            // type is still active.
            if (megaboost == null || Services.MegaBoostService.ActiveManager.IsActive(megaboost.boostType))
            {
                return false;
            }

            Services.PopupService.ShowMegaboostBuy(megaboost);
            return true;
        }

        /// <summary>
        /// This is a linear search of the settings content by id. It returns null when the content,
        /// its Megaboost list or a matching entry is missing.
        /// </summary>
        private Megaboost Find(int id)
        {
            var content = Services.SettingsService.Content;
            if (content == null || content.Megaboost == null)
            {
                return null;
            }
            for (int i = 0; i < content.Megaboost.Count; i++)
            {
                if (content.Megaboost[i].Id == id)
                {
                    return content.Megaboost[i];
                }
            }
            return null;
        }
    }
}
