/*
 * A promotion slot for the promo big box; its GetResource override returns
 * PaymentsBigBoxPromoSlot.
 */
using Welnevan.Controller.Services;
using Welnevan.Model.Game.Objects;

namespace Welnevan.View
{
    public class SpecialBigBoxSlot : PromotionSlot
    {
        public SpecialBigBoxSlot(ICarServices services, Reward reward) : base(services, reward) { }
        public override string GetResource() { return "PaymentsBigBoxPromoSlot"; }
    }
}
