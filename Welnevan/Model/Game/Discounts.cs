/*
 * Groups promo products, discount packs and the reward lists for discount and continue packs into
 * one static data object.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Welnevan.Model.Static;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Model.Game
{
	public class Discounts : CarStaticData
	{
		public List<PromoProduct> PromoPack;
		public Collection<DiscountPack> DiscountPack;
		public Collection<Reward> DiscountPackRewards;
		public List<Reward> ContinuesPackRewards;
	}
}
