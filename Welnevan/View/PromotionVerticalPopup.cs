/*
 * A PromotionPopup built on the PromotionExchangePackVertical prefab that fills its container with
 * vertical slots; Build returns this typed instance for chaining.
 */
using Welnevan.Controller.Services;
using Welnevan.Model.Game.Objects;
using UnityEngine;

namespace Welnevan.View
{
	public class PromotionVerticalPopup : PromotionPopup
	{
		public const string GUI = "PromotionExchangePackVertical";

		public PromotionVerticalPopup(ICarServices services) : base(services, GUI)
		{
		}

		public PromotionVerticalPopup Build(PromoProduct promoProduct)
		{
			base.Build(promoProduct);
			return this;
		}

		protected override PromotionSlot CreateSlot(Reward reward)
		{
			return new PromotionVerticalSlot(Services, reward);
		}
	}
}
