/*
 * A promotion slot whose only difference from its base is loading the pooled
 * PromotionIconHorizontal resource.
 */
using Welnevan.Controller.Services;
using Welnevan.Model.Game.Objects;

namespace Welnevan.View
{
	public class PromotionHorizontalSlot : PromotionSlot
	{
		public PromotionHorizontalSlot(ICarServices services, Reward reward) : base(services, reward)
		{
		}

		public override string GetResource()
		{
			return "PromotionIconHorizontal";
		}
	}
}
