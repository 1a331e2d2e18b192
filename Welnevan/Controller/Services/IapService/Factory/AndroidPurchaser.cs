/*
 * Runs in-app purchases through Unity IAP on Android. Initialize registers each pack's Google id
 * as a consumable and starts UnityPurchasing with this object as the store listener; OnInitialized
 * wraps the store controller, saves every pack's price and notifies the handler. Buy looks up the
 * store product, logs an attempt and starts the purchase, and the store answers through
 * ProcessPurchase or OnPurchaseFailed, both of which map the store id back to an exchange or
 * discount pack. Purchases that arrive before the game state is set wait in a queue until the
 * game-state event. A validated purchase updates money spent, is reported to several analytics
 * services and raises OnPayment before the handler grants the pack.
 */
using Welnevan.Controller.Services.IapService.Factory.Wrapper;
using Welnevan.Model.Game.Objects;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using static Welnevan.Controller.Services.Currency.CurrencyService;

namespace Welnevan.Controller.Services.IapService.Factory
{
    public class AndroidPurchaser : IPurchaser, IStoreListener
    {
        private readonly IShopResponseHandler Handler;
        private readonly ICarServices Services;

        /// <summary>
        /// Raised from LogPurchase for each validated purchase, with the product and the item type
        /// string "ExchangePack" or "PromoPack".
        /// </summary>
        public event Action<IProductWrapper, string> OnPayment;

        /// <summary>
        /// Holds purchases the store delivered before the game state was set. Each one stays
        /// unconfirmed in the store, because ProcessPurchase returned Pending for it, until
        /// OnGameStateSet processes the queue.
        /// </summary>
        public readonly List<IProductWrapper> PendingProducts = new List<IProductWrapper>();

        private IExtensionProvider extensionProvider;

        /// <summary>
        /// Set by OnGameStateSet; until then ProcessPurchase queues purchases instead of granting
        /// them.
        /// </summary>
        private bool isGameStateSet;

        public Collection<ExchangePack> Products { get; set; }
        public Collection<DiscountPack> DiscountProducts { get; set; }

        public IStoreControllerWrapper StoreController { get; set; }

        public IPricesBackup PricesBackup { get; set; }
        public IStoreControllerFactory StoreControllerFactory { get; set; }

        /// <summary>
        /// True only once OnInitialized has stored both a non-null wrapped controller and an
        /// extension provider; the factory returns null for a null controller, which keeps this
        /// false.
        /// </summary>
        public bool IsInitialized
        {
            get { return StoreController != null && extensionProvider != null; }
        }

        public AndroidPurchaser(IShopResponseHandler handler, ICarServices services)
        {
            Handler = handler;
            Services = services;

            // Subscribed in the constructor so that purchases the store delivers during start-up
            // can wait for the game state; OnGameStateSet removes this subscription on its first
            // call.
            Services.GameStateService.OnGameStateSet += OnGameStateSet;
        }

        public void Initialize(Collection<ExchangePack> products, Collection<DiscountPack> discountPacks)
        {
            // Once the store has reported success, further calls are ignored; until OnInitialized
            // runs, IsInitialized stays false and a repeated call goes through again.
            if (IsInitialized)
                return;

            Products = products;
            DiscountProducts = discountPacks;

            // The backup and the factory are created here, so OnInitialized and the public
            // GetLocalizedPrice depend on Initialize having run first.
            PricesBackup = new PricesBackup(Services.PlayerPrefsService);
            StoreControllerFactory = new StoreControllerFactory();

            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            for (var i = 0; i < Products.Count; i++)
            {
                // Packs without a Google id are not registered, so the store has no product for
                // them.
                if (string.IsNullOrEmpty(Products[i].googleId)) continue;
                builder.AddProduct(Products[i].googleId, ProductType.Consumable);
            }

            for (var i = 0; i < DiscountProducts.Count; i++)
            {
                if (string.IsNullOrEmpty(DiscountProducts[i].googleId)) continue;
                builder.AddProduct(DiscountProducts[i].googleId, ProductType.Consumable);
            }

            // Initialization is asynchronous: the store later calls OnInitialized or
            // OnInitializeFailed on this object.
            UnityPurchasing.Initialize(this, builder);
        }

        public void Buy(ExchangePack pack)
        {
            // Before the store is ready, the request is reported as not bought at once and no
            // analytics event is sent.
            if (!IsInitialized)
            {
                Handler.NotBought(pack);
                return;
            }

            Buy(pack.googleId);
        }

        public void Buy(DiscountPack pack)
        {
            if (!IsInitialized)
            {
                Handler.NotBought(pack);
                return;
            }

            Buy(pack.googleId);
        }

        /// <summary>
        /// Prefers the live store price and saves it to the backup. When the store gives no price,
        /// because it is not ready or does not know the id, the last saved price is returned, or
        /// null if none was saved. E.g. a live "$0.99" is saved and returned, and on a later start
        /// without the store the saved "$0.99" is returned.
        /// </summary>
        public string GetLocalizedPrice(ProductPack pack)
        {
            var localizedPrice = GetLocalizedPrice(pack.googleId);
            if (string.IsNullOrEmpty(localizedPrice))
            {
                localizedPrice = PricesBackup.GetPackPrice(pack);

                if (!string.IsNullOrEmpty(localizedPrice))
                {   
                    return localizedPrice;
                }

                return null;
            }

            PricesBackup.SavePrice(pack, localizedPrice);

            return localizedPrice;
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            // A null controller yields a null wrapper, which leaves IsInitialized false and the
            // handler is not notified.
            StoreController = StoreControllerFactory.CreateWrapper(controller);
            extensionProvider = extensions;

            BackupProductsPrices();

            if (IsInitialized)
            {
                Handler.Initialized();
            }
        }

        /// <summary>
        /// Saves every pack's current store price, so the public GetLocalizedPrice still has a
        /// price on a later start when the store gives none.
        /// </summary>
        private void BackupProductsPrices()
        {
            for (var i = 0; i < Products.Count; i++)
            {
                // Also runs for packs skipped at registration; their price lookup returns null.
                PricesBackup.SavePrice(Products[i], GetLocalizedPrice(Products[i].googleId));
            }

            for (var i = 0; i < DiscountProducts.Count; i++)
            {
                PricesBackup.SavePrice(DiscountProducts[i], GetLocalizedPrice(DiscountProducts[i].googleId));
            }
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
        }

        /// <summary>
        /// Store callback for a failed purchase. The store id is matched against exchange packs
        /// first: a match logs "cancelled" or "failed" under "shop", tells the handler and returns.
        /// Otherwise a discount-pack match does the same under "promo". An id matching neither list
        /// is ignored.
        /// </summary>
        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            var pack = FindPack(product.definition.storeSpecificId);
            var promoPack = FindDiscountPack(product.definition.storeSpecificId);

            if(pack != null)
            {
                if(failureReason == PurchaseFailureReason.UserCancelled)
                {
                    Services.AnalyticsService.Helper.IAPPurchaseEvent(pack.googleId, "shop", "cancelled", product.metadata.localizedPrice, product.metadata.isoCurrencyCode, 0);
                } else
                {
                    Services.AnalyticsService.Helper.IAPPurchaseEvent(pack.googleId, "shop", "failed", product.metadata.localizedPrice, product.metadata.isoCurrencyCode, 0);
                }
                Handler.NotBought(pack);
                return;
            }

            if (promoPack != null)
            {
                if (failureReason == PurchaseFailureReason.UserCancelled)
                {
                    Services.AnalyticsService.Helper.IAPPurchaseEvent(promoPack.googleId, "promo", "cancelled", product.metadata.localizedPrice, product.metadata.isoCurrencyCode, 0);
                }
                else
                {
                    Services.AnalyticsService.Helper.IAPPurchaseEvent(promoPack.googleId, "promo", "failed", product.metadata.localizedPrice, product.metadata.isoCurrencyCode, 0);
                }
                Handler.NotBought(promoPack);
            }
        }

        /// <summary>
        /// Store callback for each purchase, including ones delivered again at start-up. Once the
        /// game state is set, the purchase is processed and reported Complete so the store finishes
        /// it. Before that it is queued and reported Pending, and ProcessPendingPurchase confirms
        /// it later.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            var product = new ProductWrapper(args.purchasedProduct);

            if (isGameStateSet)
            {
                ValidateAndProcessPurchase(product);
                return PurchaseProcessingResult.Complete;
            }

            PendingProducts.Add(product);
            return PurchaseProcessingResult.Pending;
        }

        public void ValidateAndProcessPurchase(IProductWrapper productWrapper)
        {
            var pack = FindPack(productWrapper.StoreSpecificId);
            var promoPack = FindDiscountPack(productWrapper.StoreSpecificId);
            // When the receipt parses to a null GoogleReceipt, a new GUID string is used as the
            // transaction id.
            var transactionId = (productWrapper.GoogleReceipt != null) ? productWrapper.GoogleReceipt.TransactionID : Guid.NewGuid().ToString();

            // Exchange packs are checked first, so an id listed in both collections is granted
            // only as an exchange pack. A receipt that fails validation grants nothing in either
            // branch.
            if (pack != null && ValidateReceipt(productWrapper.Receipt))
            {
                SetPayer(productWrapper.LocalizedPrice);
                LogExchangePackPurchase(productWrapper, pack, transactionId);
                Handler.Bought(pack, transactionId);
                return;
            }

            if (promoPack != null && ValidateReceipt(productWrapper.Receipt))
            {
                SetPayer(productWrapper.LocalizedPrice);
                LogDiscontPackPurchase(productWrapper, promoPack, transactionId);
                Handler.Bought(promoPack, transactionId);
                return;
            }
        }

        /// <summary>
        /// Looks up the wrapped product and logs an "attempt" event for each list the id appears
        /// in. It starts the purchase only if the store marks the product available. An id the
        /// store does not know returns with no event and no handler call.
        /// </summary>
        private void Buy(string id)
        {
            var product = StoreController.GetProduct(id);
        
            if (product == null)
            {
                return;
            }

            var pack = FindPack(product.StoreSpecificId);
            var promoPack = FindDiscountPack(product.StoreSpecificId);
            if (pack != null)
            {
                Services.AnalyticsService.Helper.IAPPurchaseEvent(product.Id, "shop", "attempt", product.LocalizedPrice, product.IsoCurrencyCode, 0);
            }

            if (promoPack != null)
            {
                Services.AnalyticsService.Helper.IAPPurchaseEvent(product.Id, "promo", "attempt", product.LocalizedPrice, product.IsoCurrencyCode, 0);
            }

            if (product != null && product.AvailableToPurchase)
            {
                StoreController.InitiatePurchase(product.Product);
            }
        }

        /// <summary>
        /// Adds the price, in the store's local currency and unconverted, to the total money spent
        /// held in the game state.
        /// </summary>
        private void SetPayer(decimal localizedPrice)
        {
            Services.GameStateService.SetMoneySpend(Services.GameStateService.GameState.stats.moneySpend + localizedPrice);
        }

        private void LogExchangePackPurchase(IProductWrapper product, ExchangePack pack, string transactionId)
        {
            var localizedPriceCents = decimal.ToInt32(decimal.Multiply(product.LocalizedPrice, new decimal(100.0)));

            LogPurchase(product, "ExchangePack", pack, pack.quantity, transactionId);
            Services.AnalyticsService.Helper.IAPPurchaseEvent(pack.googleId, "shop", "completed", product.LocalizedPrice, product.IsoCurrencyCode, pack.quantity, transactionId);
        }

        private void LogDiscontPackPurchase(IProductWrapper product, DiscountPack pack, string transactionId)
        {
            var localizedPriceCents = decimal.ToInt32(decimal.Multiply(product.LocalizedPrice, new decimal(100.0)));

            LogPurchase(product, "PromoPack", pack, 1, transactionId);
            Services.AnalyticsService.Helper.IAPPurchaseEvent(pack.googleId, "promo", "completed", product.LocalizedPrice, product.IsoCurrencyCode, 0, transactionId);
        }

        /// <summary>
        /// Reports one completed purchase to the analytics business event, with the price in
        /// hundredths of the local currency, and to Facebook, the data store and the flyer service,
        /// then raises OnPayment. E.g. a price of 4.99 becomes 499; decimal.ToInt32 drops any
        /// fraction below a hundredth.
        /// </summary>
        private void LogPurchase(IProductWrapper product, string itemType, ProductPack pack, int quantity, string transactionId)
        {
            var localizedPriceCents = decimal.ToInt32(decimal.Multiply(product.LocalizedPrice, new decimal(100.0)));

            // GooglePayload is parsed from the Google receipt's payload, so this step relies on a
            // receipt in that format.
            Services.AnalyticsService.GoogleBusinessEvent(product.IsoCurrencyCode, localizedPriceCents, itemType, pack.googleId, pack.name, product.GooglePayload.json, product.GooglePayload.signature);
            Services.FacebookService.LogPurchase((float)product.LocalizedPrice, product.IsoCurrencyCode, new Dictionary<string, object>
            {
                {"packagename", pack.name }
            });
            Services.DataStoreService.Payment((float)product.LocalizedPrice, product.IsoCurrencyCode, transactionId);

            Services.FlyerService.Helper.Payment((float)product.LocalizedPrice, product.IsoCurrencyCode, quantity);
            // IapService subscribes to this event in its constructor.
            OnPayment(product, itemType);
        }

        /// <summary>
        /// Returns true without checking when the verifyIap parameter is off. Otherwise Unity's
        /// CrossPlatformValidator checks the receipt against the tangle data and the application
        /// identifier. Only an IAPSecurityException marks the receipt invalid; any other exception
        /// reaches the caller.
        /// </summary>
        private bool ValidateReceipt(string receipt)
        {
            if (!Services.Parameters.verifyIap)
                return true;

            var success = true;

            var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);

            try
            {
                validator.Validate(receipt);
            }
            catch (IAPSecurityException)
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Linear, case-sensitive ordinal search by Google id that returns the first match or null.
        /// </summary>
        private ExchangePack FindPack(string storeSpecificId)
        {
            for (var i = 0; i < Products.Count; i++)
            {
 		        if (string.Equals(storeSpecificId, Products[i].googleId, StringComparison.Ordinal))
                    return Products[i];
            }

            return null;
        }

        private DiscountPack FindDiscountPack(string storeSpecificId)
        {
            for (var i = 0; i < DiscountProducts.Count; i++)
            {
                if (string.Equals(storeSpecificId, DiscountProducts[i].googleId, StringComparison.Ordinal))
                    return DiscountProducts[i];
            }

            return null;
        }

        /// <summary>
        /// Returns null when the store is not ready or does not know the id, and callers treat null
        /// as no price.
        /// </summary>
        private string GetLocalizedPrice(string id)
        {
            if (!IsInitialized)
                return null;

            var product = StoreController.GetProduct(id);
            if (product == null)
                return null;

            return product.LocalizedPriceString;
        }

        /// <summary>
        /// Unsubscribes first, so this handler runs at most once. It then processes and confirms
        /// each queued purchase in arrival order and empties the queue.
        /// </summary>
        private void OnGameStateSet()
        {
            Services.GameStateService.OnGameStateSet -= OnGameStateSet;
            isGameStateSet = true;

            PendingProducts.ForEach(pendingProduct => ProcessPendingPurchase(pendingProduct));
            PendingProducts.Clear();
        }

        /// <summary>
        /// Confirmation comes after processing, so if processing throws, the purchase stays pending
        /// in the store.
        /// </summary>
        private void ProcessPendingPurchase(IProductWrapper pendingProduct)
        {
            ValidateAndProcessPurchase(pendingProduct);
            StoreController.ConfirmPendingPurchase(pendingProduct.Product);
        }
    }
}
