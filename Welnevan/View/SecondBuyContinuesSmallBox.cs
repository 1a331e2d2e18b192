/*
 * Shows the small pack box of the second-test continues layout for the regular pack: the moves
 * gained and the price, with no old price or rewards. It reports affordability and performs the
 * purchase like the big box. Build must run before CanBuy or Buy, because both read the stored
 * pack.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using UnityEngine;

namespace Welnevan.View
{
    public class SecondBuyContinuesSmallBox : BaseGui, ISecondBuyContinuesSmallBox
    {
        public const string Gui = "Win_Small";

        private readonly ICarServices Services;

        public GameObject Go { get { return go; } }

        private ContinuesPack Pack;

        public SecondBuyContinuesSmallBox(ICarServices services) : base(services.AudioService)
        {
            Services = services;

            go = Services.PrefabFactoryService.Create(Gui);
            go.name = Gui;
        }

        public void Build(ContinuesPack pack)
        {
            Pack = pack;

            getTextField("CounterMoves").text = "+" + Services.SettingsService.GetParameters().continuesMoves;
            getTextField("TextMoves").text = Services.TranslationService.Translate("BuyContinuesPopup_Moves");
            getTextField("CounterCoins").text = pack.cost.ToString();
        }

        public void SetHighlight(bool value)
        {
            go.GetComponent<Animator>().SetTrigger(value ? AnimationHashes.ACTIVE : AnimationHashes.INACTIVE);
        }

        /// <summary>
        /// Has no slots or other child objects to release.
        /// </summary>
        public override void Destroy() {}

        /// <summary>
        /// Buy does not check the balance itself, so this check comes first.
        /// </summary>
        public bool CanBuy()
        {
            return Services.GameStateService.HasCoins(Pack.cost);
        }

        /// <summary>
        /// Unlike the big box, grants no rewards, but logs under the same "SuperBonusContinues"
        /// label.
        /// </summary>
        public void Buy()
        {
            Services.AnalyticsService.Helper.PackBought(Pack, Services.PlayService.Position, Services.GameService.Model.ContinuesController.PaidIndex, "SuperBonusContinues");

            Services.FacebookService.LogAppEvent("fb_mobile_spent_credits", Pack.cost, new Dictionary<string, object> { { "source", Pack.name } });
            Services.GameService.Model.ContinuesController.BuyContinuesPack(Pack);
            // Deducts coins with the negated cost, e.g. cost 900 gives CoinsChange(-900).
            Services.DataStoreService.CoinsChange(-Pack.cost);
        }
    }
}
