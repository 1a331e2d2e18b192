/*
 * Store-side purchasing. It is initialised with exchange and discount packs, can buy either kind,
 * gives localized prices, and raises OnPayment with a product wrapper and a string.
 */
using System;
using System.Collections.ObjectModel;
using Welnevan.Controller.Services.IapService.Factory.Wrapper;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.IapService.Factory
{
    public interface IPurchaser
    {
        bool IsInitialized { get; }

        void Initialize(Collection<ExchangePack> products, Collection<DiscountPack> discountPacks);

        void Buy(ExchangePack pack);

        void Buy(DiscountPack pack);

        string GetLocalizedPrice(ProductPack pack);

        event Action<IProductWrapper, string> OnPayment;
    }
}
