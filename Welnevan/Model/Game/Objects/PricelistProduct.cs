/*
 * Describes a pricelist entry: name, position, discount pack number, texts, gaId, payer target and
 * minimum and maximum levels.
 */
using Welnevan.Controller.Services.GameStateService;
using Welnevan.Model.Static;

namespace Welnevan.Model.Game.Objects
{
	public class PricelistProduct : CarStaticData
	{
		public string    name;
		public int       position;
		public int       discountPack;
		public string    discountText;
		public string    gaId;
		public PayerType target;
		public string    titleText;
		public int       minLevel;
		public int       maxLevel;
	}
}
