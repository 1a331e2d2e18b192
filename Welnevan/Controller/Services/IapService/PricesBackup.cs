/*
 * Saves each pack's last known localized price as a string through the player-prefs service and
 * reads it back, keyed by pack kind and Google id.
 */
using Welnevan.Model.Game.Objects;
using Welnevan.Model.Services;
using System.Text;

namespace Welnevan.Controller.Services.IapService
{
    public class PricesBackup : IPricesBackup
    {
        private readonly IPlayerPrefsService PrefsService;

        public PricesBackup(IPlayerPrefsService prefsService)
        {
            PrefsService = prefsService;
        }

        public string GetPackPrice(ProductPack pack)
        {
            return PrefsService.GetString(GetPackId(pack));
        }

        public void SavePrice(ProductPack pack, string price)
        {
            PrefsService.SaveString(GetPackId(pack), price);
        }

        /// <summary>
        /// Exchange and discount packs use separate key prefixes, so the same Google id can hold a
        /// price for each kind; e.g. an exchange pack "coins_1" uses "ExchangePriceBackup_coins_1".
        /// Any other pack type gives a null key.
        /// </summary>
        private string GetPackId(ProductPack pack)
        {
            if (pack is ExchangePack)
                return "ExchangePriceBackup_" + pack.googleId;

            if (pack is DiscountPack)
                return "DiscountPriceBackup_" + pack.googleId;

            return null;
        }
    }
}
