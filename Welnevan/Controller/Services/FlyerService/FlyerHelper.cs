/*
 * Turns game moments into AppsFlyer events: each method builds a string dictionary under
 * AppsFlyer's parameter names and passes it, with the AF_EVENTS name, to the flyer service.
 * Numbers are written in the invariant culture so that they read the same on every device locale.
 */
using System.Collections.Generic;
using System.Globalization;
using Welnevan.Model;

namespace Welnevan.Controller.Services.FlyerService
{
    /// <summary>
    /// The game's AppsFlyer events (AF_EVENTS) with AppsFlyer's parameter names. FTD and STD (the
    /// first and second purchase) come in US cents and are sent in dollars.
    /// </summary>
    public class FlyerHelper : IFlyerHelper
    {
        /// <summary>
        /// AppsFlyer's own parameter keys, which the event dictionaries use.
        /// </summary>
        private const string Level = "af_level";
        private const string Revenue = "af_revenue";
        private const string Currency = "af_currency";
        private const string Quantity = "af_quantity";
        private const string Usd = "USD";

        private readonly IFlyerService FlyerService;

        public FlyerHelper(IFlyerService flyerService)
        {
            FlyerService = flyerService;
        }

        public void LevelStart(int level)
        {
            Track(AF_EVENTS.af_levelstarted, new Dictionary<string, string> { { Level, ToText(level) } });
        }

        public void LevelWin(int level)
        {
            Track(AF_EVENTS.af_level_completed, new Dictionary<string, string> { { Level, ToText(level) } });
        }

        /// <summary>
        /// The value and currency are sent as given, with no conversion to dollars.
        /// </summary>
        public void Payment(float value, string isoCurrencyCode, int quantity)
        {
            Track(AF_EVENTS.af_purchase, new Dictionary<string, string>
            {
                { Revenue, value.ToString(CultureInfo.InvariantCulture) },
                { Currency, isoCurrencyCode },
                { Quantity, ToText(quantity) }
            });
        }

        /// <summary>
        /// The boost is reduced to its absolute type first; both police boosts share one event, and
        /// any other boost sends nothing.
        /// </summary>
        public void BoostUse(BoostType boost)
        {
            switch (BoostUtils.AbsoluteBoost(boost))
            {
                case BoostType.POLICE:
                case BoostType.MEGAPOLICE:
                    Track(AF_EVENTS.af_police_power_up, new Dictionary<string, string>());
                    break;
                case BoostType.JOKER:
                    Track(AF_EVENTS.af_joker_power_up, new Dictionary<string, string>());
                    break;
                case BoostType.CLEAN:
                    Track(AF_EVENTS.af_clown_power_up, new Dictionary<string, string>());
                    break;
            }
        }

        public void STD(decimal value)
        {
            TrackPurchaseInCents(AF_EVENTS.STD, value);
        }

        public void FTD(decimal value)
        {
            TrackPurchaseInCents(AF_EVENTS.FTD, value);
        }

        /// <summary>
        /// Cents become dollars with two decimals: 499 gives "4.99" and 1250 gives "12.50", always
        /// in USD.
        /// </summary>
        private void TrackPurchaseInCents(AF_EVENTS afEvent, decimal cents)
        {
            Track(afEvent, new Dictionary<string, string>
            {
                { Revenue, (cents / 100m).ToString("0.00", CultureInfo.InvariantCulture) },
                { Currency, Usd }
            });
        }

        private void Track(AF_EVENTS afEvent, Dictionary<string, string> values)
        {
            // The enum member's name is the event key that AppsFlyer receives.
            FlyerService.TrackRichEvent(afEvent.ToString(), values);
        }

        private static string ToText(int value)
        {
            // The invariant culture keeps the digits plain whatever the device's locale.
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
