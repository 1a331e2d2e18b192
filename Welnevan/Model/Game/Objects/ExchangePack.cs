/*
 * A product pack that adds a quantity, position and asset.
 */
namespace Welnevan.Model.Game.Objects
{
	public class ExchangePack : ProductPack
	{
		public int quantity;
		public int position;
		public string asset;
	}
}
