/*
 * App-facing in-app purchase service. It buys exchange or discount packs and gives localized
 * prices. Its events report initialisation, whether each kind of pack was bought (with a string on
 * success), and each payment as a PaymentHistory.
 */
using System;
using Welnevan.Model.Game.Objects;
using Welnevan.Model.Player;

namespace Welnevan.Controller.Services.IapService
{
    public interface IIapService
    {
        #region EVENTS

        event Action OnInitialized;
        
        event Action<ExchangePack, string> OnBought;

        event Action<ExchangePack> OnNotBought;

        event Action<DiscountPack, string> OnPromoBought;

        event Action<DiscountPack> OnPromoNotBought;

        event Action<PaymentHistory> OnPayment;
        
        #endregion
        
        bool IsInitialized { get; }

        void Buy(ExchangePack pack);

        void Buy(DiscountPack pack);

        string GetLocalizedPrice(ProductPack pack);
    }
}
