/*
 * A positioned reward; Type maps the type string to RewardType through EnumCaster, with
 * RewardType.NONE as its second argument.
 */
using Welnevan.Model.Static;

namespace Welnevan.Model.Game.Objects
{
	public class Reward : PositionedCarStaticData
	{
		[MockFactoryType(typeof(RewardType))]
		public string type;

		public int quantity;

		public RewardType Type
		{
			get { return EnumCaster.ToEnum(type, RewardType.NONE); }
		}
	}
}
