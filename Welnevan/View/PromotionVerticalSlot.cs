/*
 * A promotion slot that differs from its base only in loading the pooled PromotionIconVertical
 * resource.
 */
using Welnevan.Controller.Services;
using Welnevan.Model.Game.Objects;

namespace Welnevan.View
{
	public class PromotionVerticalSlot : PromotionSlot
	{
		public PromotionVerticalSlot(ICarServices services, Reward reward) : base(services, reward)
		{
		}

		public override string GetResource()
		{
			return "PromotionIconVertical";
		}
	}
}
