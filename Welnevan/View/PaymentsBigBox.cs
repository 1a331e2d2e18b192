/*
 * Base for the big discount box on the payments screen. The constructor creates the prefab
 * inactive and wires the buy button. Build loads the discount pack for a product, fills the texts
 * and one reward slot per pack reward, and then shows the box. Subclasses choose the slot type
 * through CreateSlot, which runs during Build after Product is set. Destroy hides the object and
 * destroys the slots but keeps the object, so the box can be built again.
 */
using Welnevan.Controller.Services;
using Welnevan.Model.Game.Objects;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Welnevan.View
{
    public abstract class PaymentsBigBox : BaseGui, IPaymentElement
    {
        private readonly ICarServices Services;
        public readonly List<Destroyable> Slots;
        private readonly Action<DiscountPack> OnBuyClick;

        /// <summary>
        /// Maps a reward count to the child paths for its slots; only the counts 1 to 3 exist.
        /// </summary>
        public readonly Dictionary<int, string[]> RewardCountToParent;

        public PricelistProduct Product;
        public DiscountPack Pack;

        protected abstract PromotionSlot CreateSlot(ICarServices services, Reward reward);

        public GameObject Go { get { return go; } }

        protected PaymentsBigBox(ICarServices services, Action<DiscountPack> onBuyClick, string gui) : base(services.AudioService)
        {
            Services = services;
            OnBuyClick = onBuyClick;
            Slots = new List<Destroyable>();
            RewardCountToParent = new Dictionary<int, string[]>
            {
                { 1, new[] { "Rewards/OneReward/Slot1" } },
                { 2, new[] { "Rewards/TwoRewards/Slot1", "Rewards/TwoRewards/Slot2" } },
                { 3, new[] { "Rewards/ThreeRewards/Slot1", "Rewards/ThreeRewards/Slot2", "Rewards/ThreeRewards/Slot3" } }
            };

            go = Services.PrefabFactoryService.Create(gui);
            go.SetActive(false);
            addOnClickEvent("ButtonBuy", OnClick);
        }

        public virtual BaseGui Build(PricelistProduct product)
        {
            Product = product;
            Pack = Services.DiscountsService.GetDiscountPack(Product.discountPack);

            SetupGo();

            go.SetActive(true);

            return this;
        }

        public void DisableButtons()
        {
            disableButtons();
        }

        public void EnableButtons()
        {
            enableButtons();
        }

        public override void Destroy()
        {
            go.SetActive(false);

            for (int i = 0; i < Slots.Count; i++)
            {
                Slots[i].Destroy();
            }

            Slots.Clear();
        }

        private void SetupGo()
        {
            getTextField("Ribbon/Level").text = Services.TranslationService.Translate(Product.titleText);
            getTextField("Badge/Level").text = Services.TranslationService.Translate(Product.discountText);
            getTextField("ButtonBuy/Text").text = Services.IapService.GetLocalizedPrice(Pack);

            CreateSlots();
            enableButtons();
        }

        private void CreateSlots()
        {
            List<Reward> rewards = Services.DiscountsService.GetPackRewards(Pack);

            for (int i = 0; i < rewards.Count; i++)
            {
                // Reward i goes under the i-th path for the total count, e.g. two rewards use
                // TwoRewards/Slot1 and Slot2. A count above 3 throws KeyNotFoundException, and
                // zero rewards create nothing.
                AddSlot(getChild(RewardCountToParent[rewards.Count][i]), rewards[i]);
            }
        }

        private void AddSlot(Transform parent, Reward reward)
        {
            PromotionSlot slot = CreateSlot(Services, reward);
            // Initialize runs before the slot is parented, and the slot is kept in Slots so that
            // Destroy can release it.
            slot.Initialize();
            slot.Go.transform.SetParent(parent, false);

            Slots.Add(slot);
        }

        private void OnClick()
        {
            // Hands the caller the pack loaded by the last Build.
            OnBuyClick(Pack);
        }
    }
}
