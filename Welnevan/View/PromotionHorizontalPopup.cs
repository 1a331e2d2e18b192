/*
 * A PromotionPopup built on the PromotionExchangePack prefab that fills its container with
 * horizontal slots; Build returns this typed instance so calls can be chained.
 */
using Welnevan.Controller.Services;
using Welnevan.Model.Game.Objects;
using UnityEngine;

namespace Welnevan.View
{
	public class PromotionHorizontalPopup : PromotionPopup
	{
        public const string GUI = "PromotionExchangePack";

		public PromotionHorizontalPopup(ICarServices services) : base(services, GUI)
		{
		}

		public PromotionHorizontalPopup Build(PromoProduct promoProduct)
		{
			base.Build(promoProduct);
			return this;
		}

		protected override PromotionSlot CreateSlot(Reward reward)
		{
			return new PromotionHorizontalSlot(Services, reward);
		}
	}
}
