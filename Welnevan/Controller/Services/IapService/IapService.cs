/*
 * Game-facing purchase service. It waits until both discounts and settings content are loaded,
 * then initializes the platform purchaser with the product and discount-pack lists. Buy and
 * GetLocalizedPrice pass through to the purchaser, which calls back into this class as its
 * IShopResponseHandler: exchange packs add coins, discount packs add their rewards, and each
 * outcome is raised again as an event. Each payment the purchaser reports increments the
 * transaction count, raises a payment history entry priced in USD cents and may send a first- or
 * second-deposit flyer event.
 */
using Welnevan.Controller.Services.AnalyticsService;
using Welnevan.Controller.Services.FacebookService;
using Welnevan.Controller.Services.IapService.Factory;
using Welnevan.Controller.Services.IapService.Factory.Wrapper;
using Welnevan.Model.Game.Objects;
using Welnevan.Model.Player;
using System;
using static Welnevan.Controller.Services.Currency.CurrencyService;

namespace Welnevan.Controller.Services.IapService
{
    public class IapService : IIapService, IShopResponseHandler
    {
        /// <summary>
        /// Shown whenever the purchaser returns a null or empty price, which happens when there is
        /// neither a live nor a saved price.
        /// </summary>
        public const string DEFAULT_PRICE = "?????";
        private readonly ICarServices Services;

        public event Action OnInitialized;
        public event Action<ExchangePack, string> OnBought;
        public event Action<ExchangePack> OnNotBought;

        public event Action<DiscountPack, string> OnPromoBought;
        public event Action<DiscountPack> OnPromoNotBought;
        public event Action<PaymentHistory> OnPayment;

        public IPurchaser Purchaser { get; set; }

        public bool IsInitialized
        {
            get
            {
                return Purchaser.IsInitialized;
            }
        }

        public IapService(ICarServices services)
        {
            Services = services;

            // Both events call Initialize, which continues only once both sources are ready, so
            // the order in which they arrive does not matter.
            Services.DiscountsService.OnDiscountsSet += Initialize;
            Services.SettingsService.OnSettingsSet += Initialize;

            // Passing this makes the service the purchaser's response handler.
            Purchaser = PurchaserFactory.Create(this, services);
            Purchaser.OnPayment += OnPaymentCompleted;
        }

        /// <summary>
        /// The transaction count goes up before SendFlyerEvents, so the first payment sees a count
        /// of 1 and the second a count of 2.
        /// </summary>
        public void OnPaymentCompleted(IProductWrapper product, string itemType)
        {
            PaymentHistory paymentHistory = new PaymentHistory(Services.TimeService.Time, Services.Currency.ConvertToUsdCents(product.LocalizedPrice, product.IsoCurrencyCode), itemType);
            Services.GameStateService.GameState.transactionCount++;
            OnPayment(paymentHistory);
            SendFlyerEvents(product);
        }

        public void Buy(ExchangePack pack)
        {
            Purchaser.Buy(pack);
        }

        public void Buy(DiscountPack pack)
        {
            Purchaser.Buy(pack);
        }

        public string GetLocalizedPrice(ProductPack pack)
        {
            var price = Purchaser.GetLocalizedPrice(pack);

            if (string.IsNullOrEmpty(price))
                return DEFAULT_PRICE;

            return price;
        }

        public void Initialized()
        {
            if (OnInitialized != null)
                OnInitialized();
        }

        /// <summary>
        /// Adds the pack quantity to the current coins and synchronizes, then reports to analytics
        /// and the data store before raising OnBought. E.g. 100 coins plus a 500-coin pack sets
        /// 600.
        /// </summary>
        public void Bought(ExchangePack pack, string transactionId)
        {
            Services.GameStateService.SetCoinsAndSynchronize(Services.GameStateService.GameState.stats.coins + pack.quantity);
            Services.AnalyticsService.Helper.PackBought(pack);
            Services.DataStoreService.CoinsChange(pack.quantity);

            if (OnBought != null)
                OnBought(pack, transactionId);
        }

        public void NotBought(ExchangePack pack)
        {
            if (OnNotBought != null)
                OnNotBought(pack);
        }

        /// <summary>
        /// Adds each reward the discounts service defines for the pack, tagged with the pack name,
        /// raises OnPromoBought and then calls the synchronize service.
        /// </summary>
        public void Bought(DiscountPack pack, string transactionId)
        {
            var rewards = Services.DiscountsService.GetPackRewards(pack);

            for (var i = 0; i<rewards.Count;i++)
            {
                Services.RewardService.AddItem(rewards[i].Type, rewards[i].quantity, GaItemType.DiscountPack, pack.name);
            }

            if (OnPromoBought != null)
            {
                OnPromoBought(pack, transactionId);
            }

            Services.SynchronizeService.SynchronizeIfConnected();
        }

        public void NotBought(DiscountPack pack)
        {
            if (OnPromoNotBought != null)
                OnPromoNotBought(pack);
        }

        /// <summary>
        /// Runs on either event and returns early until both discounts and settings content are
        /// set. It then initializes the purchaser and unsubscribes from both events, so these
        /// events trigger initialization at most once.
        /// </summary>
        private void Initialize()
        {
            if (!Services.DiscountsService.DiscountsSet) return;
            if (!Services.SettingsService.ContentSet) return;

            Purchaser.Initialize(Services.SettingsService.Content.Product, Services.DiscountsService.Discounts.DiscountPack);
            Services.DiscountsService.OnDiscountsSet -= Initialize;
            Services.SettingsService.OnSettingsSet -= Initialize;
        }

        private void SendFlyerEvents(IProductWrapper product)
        {
            // Only the first and second payments send an event, and later ones send none. Both
            // convert the local price to USD cents.
            if(Services.GameStateService.GameState.transactionCount == 1)
            {
                Services.FlyerService.Helper.FTD(Services.Currency.ConvertToUsdCents(product.LocalizedPrice, product.IsoCurrencyCode));
            } else if(Services.GameStateService.GameState.transactionCount == 2)
            {
                Services.FlyerService.Helper.STD(Services.Currency.ConvertToUsdCents(product.LocalizedPrice, product.IsoCurrencyCode));
            }
        }
    }
}
