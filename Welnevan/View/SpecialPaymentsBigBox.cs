/*
 * Builds the promo big box and styles it by the product's payer target. Non-payer products get
 * promo reward slots and the non-payer animation state; all others get the default slots and the
 * payer state.
 */
using Welnevan.Controller.Services;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using System;
using GameStateService = Welnevan.Controller.Services.GameStateService;

namespace Welnevan.View
{
    public class SpecialPaymentsBigBox : PaymentsBigBox
    {
        public const string Gui = "PaymentsBigBoxPromo";

        public SpecialPaymentsBigBox(ICarServices services, Action<DiscountPack> onBuyClick) : base(services, onBuyClick, Gui) { }

        public override BaseGui Build(PricelistProduct product)
        {
            // base.Build sets Product before it creates the slots, which CreateSlot below relies
            // on.
            base.Build(product);

            getChild("State").GetComponent<UnityEngine.Animator>().SetTrigger(
                product.target == GameStateService.PayerType.NonPayer ? AnimationHashes.NON_PAYER : AnimationHashes.PAYER);

            return this;
        }

        protected override PromotionSlot CreateSlot(ICarServices services, Reward reward)
        {
            if (Product.target == GameStateService.PayerType.NonPayer)
            {
                return new SpecialBigBoxSlot(services, reward);
            }

            return new DefaultBigBoxSlot(services, reward);
        }
    }
}
