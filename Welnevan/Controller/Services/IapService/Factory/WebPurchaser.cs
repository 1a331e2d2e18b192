/*
 * Purchaser for platforms other than Android that never contacts a store. It always reports itself
 * initialized, gives no prices and treats each Buy as an immediate success.
 */
using Welnevan.Controller.Services.IapService.Factory.Wrapper;
using Welnevan.Model.Game.Objects;
using System;
using System.Collections.ObjectModel;

namespace Welnevan.Controller.Services.IapService.Factory
{
    public class WebPurchaser : IPurchaser
    {
        private readonly IShopResponseHandler Handler;
        private readonly ICarServices Services;

        public event Action<IProductWrapper, string> OnPayment;

        public WebPurchaser(IShopResponseHandler handler, ICarServices services)
        {
            Handler = handler;
            Services = services;
        }

        public bool IsInitialized
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// There is nothing to set up; the pack lists are ignored.
        /// </summary>
        public void Initialize(Collection<ExchangePack> products, Collection<DiscountPack> discountPacks)
        {

        }

        /// <summary>
        /// Reports the pack as bought at once with an empty transaction id, then adds one to money
        /// spent. It never raises OnPayment, so IapService records no payment history and sends no
        /// flyer events for it.
        /// </summary>
        public void Buy(ExchangePack pack)
        {
            Handler.Bought(pack, "");
            SetPayer(decimal.One);
        }

        /// <summary>
        /// Null makes IapService show its DEFAULT_PRICE text.
        /// </summary>
        public string GetLocalizedPrice(ProductPack pack)
        {
            return null;
        }

        public void Buy(DiscountPack pack)
        {
            Handler.Bought(pack, "");
            SetPayer(decimal.One);
        }

        private void SetPayer(decimal localizedPrice)
        {
            // Changes the stats field directly, whereas AndroidPurchaser goes through
            // SetMoneySpend.
            Services.GameStateService.GameState.stats.moneySpend += localizedPrice;
        }
    }
}
