/*
 * Handles boosts in the game: it buys packs with coins, sends boost clicks either to the event
 * service or to a buy popup, counts owned boosts and picks sound names. Buy first reports the
 * purchase to analytics, Facebook and the data store. It then raises the stored boost count by the
 * pack quantity and lowers coins by the pack cost. BoostClicked checks a one-shot flag set by
 * EnableSingleUse, so one click can go through even when no boosts are owned.
 */
using Welnevan.CarEditor.Services.Boards.Modifiers;
using Welnevan.Controller.Services.AnalyticsService;
using Welnevan.Controller.Services.FacebookService;
using Welnevan.Model;
using Welnevan.Model.Game;
using Welnevan.Model.Game.Board;
using Welnevan.Model.Game.Objects;
using Welnevan.Model.Player;
using System;
using System.Collections.Generic;

namespace Welnevan.Controller.Services.BoostService
{
    public class BoostService : IBoostService
    {
        private readonly ICarServices Services;

        /// <summary>
        /// One-shot allowance. EnableSingleUse sets it, and the next BoostClicked clears it, so it
        /// lets exactly one click through without stock.
        /// </summary>
        private Boolean shouldEnableSingleUse = false;

		public BoostService(ICarServices carServices){
			this.Services = carServices;
        }

		public void Buy(BoostPack pack){
			Services.AnalyticsService.Helper.PackBought(pack, Services.PlayService.Position);
			Services.FacebookService.LogAppEvent("fb_mobile_spent_credits", pack.cost, new Dictionary<string, object> { { "source", pack.name } });
			Services.AnalyticsService.DesignEvent (GaEvent.CoinsSink.ToString(), "Boost", pack.quantity, pack.cost);
			
            // The new count is the current count plus pack.quantity. For example, 3 owned plus a
            // pack of 5 stores 8.
            Services.GameStateService.SetBoost(pack.type, 
                Services.GameStateService.GameState.boosts.GetBoostCount(pack.type) + pack.quantity);
            // Buy does not call CanBuy itself. Coins drop by pack.cost (500 - 200 = 300), and the
            // data store then gets the same change as a negative delta.
            Services.GameStateService.SetCoinsAndSynchronize(Services.GameStateService.GameState.stats.coins - pack.cost);
			Services.DataStoreService.CoinsChange(-pack.cost);
			Services.DataStoreService.GameHelper.BoostBuy(pack.type, pack.quantity);
			Services.AnalyticsService.Helper.BoostPopupBuyEvent(pack.type, pack.cost);
		}

		public bool CanBuy(BoostPack pack){
			return Services.GameStateService.HasCoins(pack.cost);
		}

		public void BoostClicked(BoostType type){
            // Stock is read under the type that BoostUtils.AbsoluteBoost returns, which may differ
            // from the clicked type. GetCount, by contrast, reads the exact type.
            if (shouldEnableSingleUse || Services.GameStateService.GameState.boosts.GetBoostCount(BoostUtils.AbsoluteBoost(type))>0)
            {
                // The flag is cleared before dispatching, so the single-use allowance is spent on
                // this click.
                shouldEnableSingleUse = false;
                Services.EventService.BoostClicked(type);
                return;
            }
			// Reached only with no stock and no allowance: the empty choice is recorded and a buy
			// popup is offered instead.
			Services.AnalyticsService.Helper.BoostEvent(type, BoostEventType.ChooseEmpty);
			Services.PopupService.ShowBuyBoost (type);
		}


        public void EnableSingleUse()
        {
            shouldEnableSingleUse = true;
        }


        public int GetCount(BoostType type){
			PlayerBoost boost = null;
			// A type with no dictionary entry counts as 0.
			if (Services.GameStateService.GameState.boosts.boosts.TryGetValue (type, out boost)) {
				return boost.Quantity;
			}
			return 0;
		}

        /// <summary>
        /// Returns a cancel or choose sound name. MEGAPOLICE shares the police sounds, and REWIND
        /// shares the joker sounds. Any other type gives null.
        /// </summary>
        public string GetBoostSound(BoostType type, bool cancelVersion)
        {
            if(cancelVersion)
            {
                switch (type)
                {
                    case BoostType.POLICE:
                        return "police_cancel";
                    case BoostType.CLEAN:
                        return "clown_cancel";
                    case BoostType.REWIND:
                        return "joker_cancel";
                    case BoostType.MEGAPOLICE:
                        return "police_cancel";
                    case BoostType.JOKER:
                        return "joker_cancel";
                }
                return null;
            }
            switch (type)
            {
                case BoostType.POLICE:
                    return "police_choose";
                case BoostType.CLEAN:
                    return "clown_choose";
                case BoostType.REWIND:
                    return "joker_choose";
                case BoostType.MEGAPOLICE:
                    return "police_choose";
                case BoostType.JOKER:
                    return "joker_choose";
            }
            return null;
        }
    }
}
