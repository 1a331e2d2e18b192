/*
 * Groups switches and choices: suggestBoost, highlightHardLevels, pricelist and continue popup
 * types, maxFreeMovesLevel, and toggles for dynamic seeds, spinning for ads and fuel refill.
 */
using Welnevan.Controller.Services.GameStateService;
using Welnevan.Model.Static;

namespace Welnevan.Model.Game.Objects
{
	public class Gatekeeper : CarStaticData
	{
		public bool suggestBoost;
		public bool highlightHardLevels;
		public PricelistType pricelistType;
		public ContinuePopupType continuePopupType;
		public int maxFreeMovesLevel;
		public bool dynamicSeeds;
		public bool spinForAds;
		public bool fuelRefillEnabled;
	}
}
