/*
 * Updatable promo root with a global and a level-lost promo manager, a Refresh step, and
 * get-or-create access to a PromoModel by int id.
 */
using Welnevan.Controller.Services.Game.Controller;
using Welnevan.Model.Player;

namespace Welnevan.Controller.Services.PromoService
{
	public interface IPromoService : Updatable
	{
		IPromoManager GlobalPromoManager { get; }
		IPromoManager LevelLostPromoManager { get; }

		void Refresh();
		PromoModel GetOrCreatePromoModel(int id);
	}
}
