/*
 * Registers startup and map checks as Func<bool> keyed by EntranceOrder, and reports whether the
 * map is shown.
 */
using System;

namespace Welnevan.Controller.Services.EntranceService
{
	public enum EntranceOrder
	{
		StarRaceResultPresenter,
		FreeBoostProlongPresenter,
		HappeningIntroductor,
		StarRaceIntroductor,
		FreeBoostIntroductor,
        PromoPopup,
		MegaboostPresenter,
		MegaboostIntroductor
	}

	public interface IEntranceService
	{
		bool OnMap ();
		/// <summary>
		/// Unregister takes only the order, so the order value alone identifies a registration.
		/// </summary>
		void UnregisterStartup (EntranceOrder order);
		void RegisterStartup (Func<bool> func, EntranceOrder order);

		void UnregisterMap (EntranceOrder order);
		void RegisterMap (Func<bool> func, EntranceOrder order);
	}
}
