/*
 * Builds the standard big box from the PaymentsBigBox prefab and fills every reward position with
 * a DefaultBigBoxSlot, whatever the product's payer target.
 */
using Welnevan.Controller.Services;
using Welnevan.Model.Game.Objects;
using System;

namespace Welnevan.View
{
    public class DefaultPaymentsBigBox : PaymentsBigBox
    {
        public const string Gui = "PaymentsBigBox";

        public DefaultPaymentsBigBox(ICarServices services, Action<DiscountPack> onBuyClick) : base(services, onBuyClick, Gui) { }

        protected override PromotionSlot CreateSlot(ICarServices services, Reward reward)
        {
            return new DefaultBigBoxSlot(services, reward);
        }
    }
}
