/*
 * Allows a promo only when the player's current level lies within the promo's level range.
 */
using Welnevan.Controller.Services.Game.Controller;
using Welnevan.Model.Game.Objects;
using UnityEngine;

namespace Welnevan.Controller.Services.PromoService
{
    public class LevelPromoPolicy : IPromoPolicy
    {
        private readonly ICarServices Services;

        public LevelPromoPolicy(ICarServices services)
        {
            Services = services;
        }
        
        public bool IsAllowed(PromoProduct promo)
        {
            var level = Services.GameStateService.Level;
            // Both bounds are inclusive: minLevel 5 and maxLevel 10 admit levels 5 through 10.
            return promo.minLevel <= level && level <= promo.maxLevel;
        }

    }
}
