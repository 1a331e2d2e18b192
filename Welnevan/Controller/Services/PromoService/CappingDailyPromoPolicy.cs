/*
 * Limits how many times a promo may be shown per day, using the per-promo model stored in the game
 * state. The day index comes from the time service's millisecond clock cut into whole days.
 */
using System;
using Welnevan.Controller.Services.Game.Controller;
using Welnevan.Model.Game.Objects;
using Welnevan.Model.Player;

namespace Welnevan.Controller.Services.PromoService
{
    public class CappingDailyPromoPolicy : IPromoPolicy
    {
        private readonly ICarServices Services;

        public CappingDailyPromoPolicy(ICarServices services)
        {
            Services = services;
        }

        public bool IsAllowed(PromoProduct promo)
        {
            // A daily cap of zero blocks the promo entirely rather than meaning unlimited.
            if (promo.cappingDaily == 0)
                return false;
            // Truncates to a whole-day index, e.g. 90,000,000 ms is 1.04 days and gives day 1.
            var dayNumber = (long) TimeSpan.FromMilliseconds(Services.TimeService.Time).TotalDays;
            var promoModel = Services.GameStateService.GameState.promos.values.Find(value => value.id == promo.Id);
            // Allowed when no model exists yet, when the last showing was recorded on another day,
            // or when today's count is still below the cap.
            return promoModel == null ||
                   promoModel.lastDayNumber != dayNumber ||
                   promoModel.lastDayCount < promo.cappingDaily;
        }
    }
}
