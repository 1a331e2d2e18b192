/*
 * Matches a promo's target against the player's payer type from the game state; a target whose
 * numeric value is zero passes for any payer type.
 */
using Welnevan.Controller.Services.Game.Controller;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.PromoService
{
    public class PayerPromoPolicy : IPromoPolicy
    {
        private readonly ICarServices Services;

        public PayerPromoPolicy(ICarServices services)
        {
            Services = services;
        }
        
        public bool IsAllowed(PromoProduct promo)
        {
            return (int) promo.target == 0 || promo.target == Services.GameStateService.GetPayerType();
        }
    }
}
