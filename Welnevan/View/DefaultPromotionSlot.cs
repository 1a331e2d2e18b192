/*
 * A promotion slot that differs from its base only in loading the pooled resource named
 * PromotionIcon.
 */
using Welnevan.Controller.Services;
using Welnevan.Model.Game.Objects;

namespace Welnevan.View
{
	public class DefaultPromotionSlot : PromotionSlot
	{
		public DefaultPromotionSlot(ICarServices services, Reward reward) : base(services, reward)
		{
		}

		public override string GetResource()
		{
			return "PromotionIcon";
		}
	}
}
