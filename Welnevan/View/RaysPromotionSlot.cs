/*
 * A promotion slot that differs from its base only in loading the pooled PromotionIconRays
 * resource.
 */
using Welnevan.Controller.Services;
using Welnevan.Model.Game.Objects;

namespace Welnevan.View
{
	public class RaysPromotionSlot : PromotionSlot
	{
		public RaysPromotionSlot(ICarServices services, Reward reward) : base(services, reward)
		{
		}

		public override string GetResource()
		{
			return "PromotionIconRays";
		}
	}
}
