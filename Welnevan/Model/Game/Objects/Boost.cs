/*
 * Type converts the type string to BoostType through EnumCaster, with BoostType.NONE as its second
 * argument.
 */
using Welnevan.Model.Static;

namespace Welnevan.Model.Game.Objects
{
	public class Boost : CarStaticData
	{
		public string name;

		public string type;

		public int position;

		public int unlockLevel;

		public BoostType Type
		{
			get { return EnumCaster.ToEnum(type, BoostType.NONE); }
		}
	}
}
