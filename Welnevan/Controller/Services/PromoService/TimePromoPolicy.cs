/*
 * Decides whether a promo is inside its time window and stores the chosen window start on the
 * promo for the manager's countdown. Promos without start dates begin when first checked, with
 * that start kept in the promo model; promos with start dates use the first listed date whose
 * window contains the current time.
 */
using Welnevan.Controller.Services.Game.Controller;
using Welnevan.Model.Game.Objects;
using Welnevan.Model.Player;
using UnityEngine;

namespace Welnevan.Controller.Services.PromoService
{
    public class TimePromoPolicy : IPromoPolicy
    {
        private readonly ICarServices Services;

        public TimePromoPolicy(ICarServices services)
        {
            Services = services;
        }

        public bool IsAllowed(PromoProduct promo)
        {
            var time = Services.TimeService.Time;
            if (promo.startDate == null)
                return CheckNoStartDatePromo(promo, time);
            else
                return CheckStartDatePromo(promo, time);
        }

        private bool CheckNoStartDatePromo(PromoProduct promo, long time)
        {
            var promoModel = Services.PromoService.GetOrCreatePromoModel(promo.Id);
            // Zero means not yet started: the first check stamps the current time, so the window
            // runs from when the promo is first checked.
            if (promoModel.startTime == 0)
                promoModel.startTime = time;
            if (promoModel.startTime <= time)
            {
                // E.g. start 1,000 and duration 500: allowed while the time is below 1,500.
                if (promo.IsInfinite() || promoModel.startTime + promo.duration > time)
                {
                    promo.chosenStartTime = promoModel.startTime;
                    return true;
                }
            }
            return false;
        }

        private bool CheckStartDatePromo(PromoProduct promo, long time)
        {
            for (int i = 0; i < promo.startDate.Count; i++)
            {
                // Each start date is moved earlier by the same constant for both window checks and
                // the chosen start, e.g. 10,000,000 becomes 6,400,000.
                if (promo.startDate[i] - 3600000L <= time)
                {
                    if (promo.IsInfinite() || promo.startDate[i] - 3600000L + promo.duration > time)
                    {
                        // The first matching date in list order wins, even if later dates also
                        // match.
                        promo.chosenStartTime = promo.startDate[i] - 3600000L;
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
