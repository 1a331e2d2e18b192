/*
 * Holds Discounts with a set flag and an event, returns promo products, discount packs by id and
 * pack rewards, and loads discounts or replaces them from a string value.
 */
using System;

using System.Collections.Generic;

using Welnevan.Model.Game;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.DiscountsService
{
	public interface IDiscountsService
	{
		event Action OnDiscountsSet;
		Discounts Discounts { get; set; }
		bool DiscountsSet { get; }

		List<PromoProduct> GetPromoProducts ();
		DiscountPack GetDiscountPack (int id);
		List<Reward> GetPackRewards(IRewardPack<Reward> pack);
		void Load ();
		void Replace (string value);
	}
}
