/*
 * Maps between the police boost and its mega form: MEGAPOLICE is reduced to POLICE, POLICE is
 * raised to MEGAPOLICE, and all other types pass through unchanged.
 */
namespace Welnevan.Model
{
	public class BoostUtils
	{
		public static BoostType AbsoluteBoost(BoostType type)
		{
			if (type == BoostType.MEGAPOLICE)
				return BoostType.POLICE;

			return type;
		}

		public static BoostType Mega(BoostType type)
		{
			if (type == BoostType.POLICE)
				return BoostType.MEGAPOLICE;

			return type;
		}
	}
}
