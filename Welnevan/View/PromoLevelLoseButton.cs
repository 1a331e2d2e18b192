/*
 * Drives the purchase offer shown on the promo lose popups. Build resolves the promo's discount
 * pack, fills the reward slots, shows the localized price, and subscribes to the buy button and to
 * the store's promo events. A buy click first synchronizes. On success it starts the store
 * purchase, and a confirmed purchase or a failed sync is reported through the popup's Hide
 * delegate as PromoBought or SynchroFail. OnHide undoes the subscriptions and reactivates every
 * slot, so it has to run before the next Build.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using AnalyticsService = Welnevan.Controller.Services.AnalyticsService;

namespace Welnevan.View
{
    public class PromoLevelLoseButton : IPromoLevelLoseButton
    {
        private PromoProduct product;
        private DiscountPack pack;

        /// <summary>
        /// The owning popup's Hide; calling it closes the popup with the given action.
        /// </summary>
        private System.Action<ClickAction> Hide;
        private ICarServices services;

        private PromoLevelLosePopupReferences refs;
        readonly List<PromoLevelLostItem> items = new List<PromoLevelLostItem>();

        public PromoLevelLoseButton(ICarServices services,
            PromoLevelLosePopupReferences refs,
            System.Action<ClickAction> hide)
        {
            Hide = hide;
            this.services = services;
            this.refs = refs;
        }

        public void Build(PromoProduct product)
        {
            this.product = product;
            this.pack = services.DiscountsService.GetDiscountPack(product.discountPack);
            var rewards = services.DiscountsService.GetPackRewards(this.pack);

            // Fills one slot per reward and hides the rest. With three slots and two rewards,
            // slots 0 and 1 are set up and slot 2 is deactivated. Rewards beyond the slot count
            // are not shown.
            for (int i = 0; i < refs.Items.Count; i++)
            {
                if (i < rewards.Count)
                    items.Add(CreateItem(rewards[i], refs.Items[i]));
                else
                    refs.Items[i].go.SetActive(false);
            }

            refs.price.text = services.IapService.GetLocalizedPrice(pack);
            refs.button.onClick.AddListener(OnBuyClicked);

            // Stays subscribed until OnHide, so every promo purchase event raised in that time
            // reaches this instance.
            services.IapService.OnPromoBought += OnPackBought;
            services.IapService.OnPromoNotBought += OnPackNotBought;
        }

        private PromoLevelLostItem CreateItem(Reward reward, PromoLevelLostItemReferences refs)
        {
            var item = new PromoLevelLostItem(services);
            item.Setup(reward, refs);

            return item;
        }

        private void OnBuyClicked()
        {
            services.AnalyticsService.DesignEvent(1f, AnalyticsService.GaEvent.LevelLoseOffer.ToString(), "Buy", product.gaId);
            // The purchase starts only after a successful sync. A failed sync closes the popup as
            // SynchroFail, which the regular routing treats as a retry.
            services.SynchronizeService.SynchronizeIfConnected(OnSynchronizeSuccess, OnSynchronizeFail);
        }

        private void OnSynchronizeSuccess()
        {
            services.IapService.Buy(pack);
        }

        private void OnSynchronizeFail()
        {
            Hide(ClickAction.SynchroFail);
        }

        private void OnPackBought(DiscountPack pack, string transactionId)
        {
            // The payment is recorded under the store's transaction id, with the pack name and
            // Google id joined by an underscore: name Boost and id 12 give Boost_12.
            services.DataStoreService.PaymentInfo(transactionId, pack.name + "_" + pack.googleId, AnalyticsService.GaPaymentSource.LevelLoseOffer);
            services.AnalyticsService.DesignEvent(
                1f,
                AnalyticsService.GaEvent.LevelLoseOffer.ToString(), 
                "BuyConfirmed", 
                product.gaId);
            Hide(ClickAction.PromoBought);
        }

        private void OnPackNotBought(DiscountPack obj)
        {
        }

        public void OnHide()
        {
            refs.button.onClick.RemoveListener(OnBuyClicked);
            services.IapService.OnPromoBought -= OnPackBought;
            services.IapService.OnPromoNotBought -= OnPackNotBought;

            // Restores the slots Build hid, so the next Build starts with every slot active.
            for (int i = 0; i < refs.Items.Count; i++)
            {
                refs.Items[i].go.SetActive(true);
            }
        }
    }
}
