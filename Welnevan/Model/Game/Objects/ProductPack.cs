/*
 * A base pack with name, googleId and appleId strings.
 */
using Welnevan.Model.Static;

namespace Welnevan.Model.Game.Objects
{
	public class ProductPack : CarStaticData
	{
		public string name;
		public string googleId;
		public string appleId;
	}
}
