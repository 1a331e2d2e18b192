/*
 * Describes a boost pack: boost type, name, cost, quantity and asset.
 */
using Welnevan.Model.Static;

namespace Welnevan.Model.Game.Objects
{
	public class BoostPack : CarStaticData
	{
		public BoostType type;

		public string name;

		public int cost;

		public int quantity;

		public string asset;
	}
}
