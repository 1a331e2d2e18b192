/*
 * Holds one selected promo, tells listeners when it changes, and about once a second reports how
 * much of its window remains. When the remaining time reaches zero it asks the promo service to
 * refresh, which may call SetPromo again with a new promo.
 */
using System;
using Welnevan.Controller.Services.Game.Controller;
using Welnevan.Controller.Services.HttpService.Requests;
using Welnevan.Model.Game.Objects;
using Welnevan.Model.Player;

namespace Welnevan.Controller.Services.PromoService
{
    public class PromoManager : IPromoManager, Game.Controller.Updatable
    {
        private readonly ICarServices Services;
        public PromoProduct PromoProduct { get; private set; }
        public event Action<PromoProduct> OnPromoChanged;
        public event Action<long> OnPromoTimeChanged;

        /// <summary>
        /// Seconds left until the next remaining-time report; reset to zero by SetPromo so the
        /// first update reports at once.
        /// </summary>
        private float time;

        public PromoManager(ICarServices services)
        {
            Services = services;
        }

        public void SetPromo(PromoProduct promoProduct)
        {
            PromoProduct = promoProduct;
            if (OnPromoChanged != null)
                OnPromoChanged(promoProduct);
            // Resetting the countdown and calling Update straight away pushes the new promo's
            // remaining time without waiting for the next frame.
            time = 0;
            Update(0.1f);
        }

        public void Update(float deltaTime)
        {
            // Infinite promos have no end, so no remaining time is reported.
            if (PromoProduct == null || PromoProduct.IsInfinite())
                return;

            time -= deltaTime;
            if (time < 0)
            {  
                // Remaining time in the clock's units, e.g. start 1,000,000, duration 600,000 and
                // now 1,500,000 give 100,000.
                var t = PromoProduct.chosenStartTime + PromoProduct.duration - Services.TimeService.Time;
                if (OnPromoTimeChanged != null)
                    OnPromoTimeChanged(t);
                if (t <= 0)
                    Services.PromoService.Refresh();
                // Re-arms the countdown so reports happen once per second of accumulated
                // deltaTime.
                time = 1;
            }
        }
    }
}
