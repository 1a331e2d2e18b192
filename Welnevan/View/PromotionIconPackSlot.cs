/*
 * An OldPromotionSlot that loads the pooled PromotionIconPack resource, so it uses the root-image
 * icon and "+" quantity label.
 */
using Welnevan.Controller.Services;
using Welnevan.Model.Game.Objects;

namespace Welnevan.View
{
	public class PromotionIconPackSlot : OldPromotionSlot
	{
        public PromotionIconPackSlot(ICarServices services, Reward reward) : base(services, reward)
        {
        }

        public override string GetResource()
		{
			return "PromotionIconPack";
		}
	}
}
