/*
 * Updatable holder of one current PromoProduct, replaced through SetPromo, with events carrying
 * the changed promo and a long time value.
 */
using Welnevan.Controller.Services.Game.Controller;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.PromoService
{
	public interface IPromoManager : Updatable
	{
		PromoProduct PromoProduct { get; }

		event System.Action<PromoProduct> OnPromoChanged;
		event System.Action<long> OnPromoTimeChanged;
		void SetPromo(PromoProduct promoProduct);
	}
}
