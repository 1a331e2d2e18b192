/*
 * Holds a boost popup's type, title, description and boostPack number.
 */
using Welnevan.Model.Static;

namespace Welnevan.Model.Game.Objects
{
	public class BoostPopup : CarStaticData
	{
		public BoostType type;

		public string title;

		public string description;

		public int boostPack;
	}
}
