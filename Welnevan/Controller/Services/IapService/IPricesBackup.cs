/*
 * Saves a price string for a product pack and reads one back.
 */
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.IapService
{
    public interface IPricesBackup
    {
        string GetPackPrice(ProductPack pack);
        
        void SavePrice(ProductPack pack, string price);
    }
}
