/*
 * Pairs a hit level with an asset string; the constructor can set both.
 */
using Welnevan.Model.Static;

namespace Welnevan.Model.Game.Objects
{
	public class ComboText : CarStaticData
	{
		public string asset;
		public int    hitLevel;

		public ComboText()
		{
		}

		public ComboText(int hitLevel, string asset)
		{
			this.hitLevel = hitLevel;
			this.asset    = asset;
		}
	}
}
