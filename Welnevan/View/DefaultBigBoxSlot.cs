/*
 * A promotion slot for the standard big box whose GetResource override returns the name
 * PaymentsBigBoxSlot.
 */
using Welnevan.Controller.Services;
using Welnevan.Model.Game.Objects;

namespace Welnevan.View
{
    public class DefaultBigBoxSlot : PromotionSlot
    {
        public DefaultBigBoxSlot(ICarServices services, Reward reward) : base(services, reward) { }
        public override string GetResource() { return "PaymentsBigBoxSlot"; }
    }
}
