using System;
using System.Collections.Generic;
using Welnevan.Model;

namespace Welnevan.Controller.Services.Currency
{
    /// <summary>
    /// Converts store prices into US cents for analytics and the payment history. The rates to the
    /// dollar are kept in the player prefs under PlayerPrefsConfig.CURRENCY_MAP (ISO code to rate);
    /// a price in dollars needs none, and a currency without a known rate counts as 0 cents.
    /// </summary>
    public class CurrencyService
    {
        public const string USD = "USD";

        private readonly IPlayerPrefsService PlayerPrefsService;

        public CurrencyService(IPlayerPrefsService playerPrefsService)
        {
            PlayerPrefsService = playerPrefsService;
        }

        /// <summary>
        /// Example: 4.99 at a rate of 1.1 gives 4.99 × 1.1 × 100 = 548.9, which rounds to 549
        /// cents.
        /// </summary>
        public int ConvertToUsdCents(decimal price, string isoCurrencyCode)
        {
            decimal rate;
            // Any letter case of USD skips the prefs; a null code goes to the lookup as a non-null
            // key, since TryGetValue throws on null.
            if (string.Equals(isoCurrencyCode, USD, StringComparison.OrdinalIgnoreCase))
            {
                rate = 1m;
            }
            else if (!GetRates().TryGetValue(isoCurrencyCode ?? string.Empty, out rate))
            {
                return 0;
            }
            // decimal.Round rounds halves to even, so 0.125 dollars becomes 12 cents.
            return decimal.ToInt32(decimal.Round(price * rate * 100m));
        }

        /// <summary>
        /// Parsed again from the prefs on each conversion; a missing key or a null parse result
        /// gives an empty map.
        /// </summary>
        private Dictionary<string, decimal> GetRates()
        {
            if (!PlayerPrefsService.HasKey(PlayerPrefsConfig.CURRENCY_MAP))
            {
                return new Dictionary<string, decimal>();
            }
            return JSON.Parse<Dictionary<string, decimal>>(PlayerPrefsService.GetString(PlayerPrefsConfig.CURRENCY_MAP)) ?? new Dictionary<string, decimal>();
        }
    }
}
