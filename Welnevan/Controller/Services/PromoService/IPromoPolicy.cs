/*
 * Returns whether a given PromoProduct is allowed.
 */
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.PromoService
{
	public interface IPromoPolicy
	{
	    bool IsAllowed(PromoProduct promo);
	}
}
