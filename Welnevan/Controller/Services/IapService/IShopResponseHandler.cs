/*
 * Receives store outcomes: initialisation, and bought or not bought for exchange and discount
 * packs, with a transaction id when a pack is bought.
 */
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.IapService
{
    public interface IShopResponseHandler
    {
        void Initialized();
        
        void Bought(ExchangePack pack, string transactionId);
        
        void NotBought(ExchangePack pack);
        
        void Bought(DiscountPack pack, string transactionId);
        
        void NotBought(DiscountPack pack);
    }
}
