/*
 * Declares the AF_EVENTS names and a helper with one method per tracked level, payment or boost
 * event.
 */
using Welnevan.Model;
using UnityEngine;

namespace Welnevan.Controller.Services.FlyerService
{
    public enum AF_EVENTS
    {
        af_levelstarted,
        FTD,
        STD,
        af_purchase,
        af_police_power_up,
        af_joker_power_up,
        af_clown_power_up,
        af_level_completed
    }

    public interface IFlyerHelper
    {
        void LevelStart(int level);
        void Payment(float value, string isoCurrencyCode, int quantity);
        void BoostUse(BoostType boost);
        void LevelWin(int level);
        /// <summary>
        /// STD and FTD take decimals, unlike Payment, which takes a float amount with a currency
        /// code and a quantity.
        /// </summary>
        void STD(decimal value);
        void FTD(decimal value);
    }
}
