/*
 * Shows the large pack box of the second-test continues layout: an extended pack's moves, price
 * and old price, plus up to three reward slots. It also reports whether the player can afford the
 * pack and carries out the purchase. Build must run before CanBuy or Buy, because those read the
 * pack that Build stores. Highlighting is switched through the ACTIVE and INACTIVE animator
 * triggers.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using UnityEngine;

namespace Welnevan.View
{
    public class SecondBuyContinuesBigBox: BaseGui, ISecondBuyContinuesBigBox
    {
        public const string Gui = "Win_Big";

        private readonly ICarServices Services;

        public GameObject Go { get { return go; } }

        /// <summary>
        /// Filled with three slots in the constructor, each parented under the Container child.
        /// </summary>
        public readonly List<ISecondBuyContinuesSlot> Slots = new List<ISecondBuyContinuesSlot>();

        private ExtendedContinuesPack Pack;

        public SecondBuyContinuesBigBox(ICarServices services) : base(services.AudioService)
        {
            Services = services;

            go = Services.PrefabFactoryService.Create(Gui);
            // Names the instance after its prefab key.
            go.name = Gui;

            CreateSlots();
        }

        public void Build(ExtendedContinuesPack pack)
        {
            Pack = pack;

            getTextField("CounterMoves").text = "+" + Services.SettingsService.GetParameters().continuesMoves;
            getTextField("TextMoves").text = Services.TranslationService.Translate("BuyContinuesPopup_Moves");
            getTextField("CounterCoins").text = pack.cost.ToString();
            getTextField("FakePrice").text = pack.oldCost.ToString();

            SetSlots(Services.RewardService.GetRewards(pack));
        }

        public void SetHighlight(bool value)
        {
            go.GetComponent<Animator>().SetTrigger(value ? AnimationHashes.ACTIVE : AnimationHashes.INACTIVE);
        }

        /// <summary>
        /// Buy does not check the balance itself, so callers rely on this check first.
        /// </summary>
        public bool CanBuy()
        {
            return Services.GameStateService.HasCoins(Pack.cost);
        }

        public void Buy()
        {
            // Rewards are granted before the logging, the purchase record and the coin deduction.
            Services.RewardService.AddRewards(Pack);
            Services.AnalyticsService.Helper.PackBought(Pack, Services.PlayService.Position, Services.GameService.Model.ContinuesController.PaidIndex, "SuperBonusContinues");

            Services.FacebookService.LogAppEvent("fb_mobile_spent_credits", Pack.cost, new Dictionary<string, object> { { "source", Pack.name } });
            Services.GameService.Model.ContinuesController.BuyContinuesPack(Pack);
            // Deducts coins with the negated cost, e.g. cost 1500 gives CoinsChange(-1500).
            Services.DataStoreService.CoinsChange(-Pack.cost);
        }

        /// <summary>
        /// Example: two rewards build and show slots 0 and 1 and leave slot 2 untouched; a null
        /// list builds nothing.
        /// </summary>
        private void SetSlots(List<Reward> rewards)
        {
            for (int i = 0; rewards != null && i < rewards.Count && Slots.Count > i; i++)
            {
                Slots[i].Build(rewards[i]);
            }
        }

        public override void Destroy()
        {
            for (int i = 0; i < Slots.Count; i++)
            {
                Slots[i].Destroy();
            }
        }

        private void CreateSlots()
        {
            AddSlot(new SecondBuyContinuesSlot(Services));
            AddSlot(new SecondBuyContinuesSlot(Services));
            AddSlot(new SecondBuyContinuesSlot(Services));
        }

        private void AddSlot(ISecondBuyContinuesSlot slot)
        {
            Slots.Add(slot);
            slot.Go.transform.SetParent(getChild("Container"), false);
        }
    }
}
