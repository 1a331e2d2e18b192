/*
 * Handles boosts: reacts to a boost click, checks and buys boost packs, returns a count per type,
 * enables single use, and picks a sound with an optional cancel variant.
 */
using Welnevan.Model;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.BoostService
{
	public interface IBoostService
	{
		void BoostClicked (BoostType type);
		void Buy (BoostPack pack);
		bool CanBuy (BoostPack pack);
		void EnableSingleUse ();
		int GetCount (BoostType type);
		string GetBoostSound (BoostType boostType, bool cancelVersion);
	}
}
