/*
 * Adds string-to-enum extension methods for BoostType and RewardType that look the string up in
 * dictionaries built once in the static constructor. A string missing from a dictionary returns
 * the caller's defaultValue rather than throwing.
 */
using System;
using System.Collections.Generic;
namespace Welnevan.Model
{
	public static class EnumCaster
	{
		#region Private members
		/// <summary>
		/// Filled only by the static constructor and read-only after that, so lookups only ever see
		/// the keys listed there.
		/// </summary>
		static Dictionary<string, BoostType> StringToBoostType;
		static Dictionary<string, RewardType> StringToRewardType;
		#endregion

		#region Casting methods
		/// <summary>
		/// Matching is exact and case sensitive: "POLICE" and "police" resolve, but "Police"
		/// returns defaultValue. A null value makes Dictionary.TryGetValue throw
		/// ArgumentNullException.
		/// </summary>
		public static BoostType ToEnum(this string value, BoostType defaultValue)
		{
			BoostType item;
			if (StringToBoostType.TryGetValue(value, out item))
				return item;

			return defaultValue;
		}

		/// <summary>
		/// Same rules as the BoostType overload, with the aliases from the reward table added, so
		/// "heart".ToEnum(RewardType.NONE) gives LIFE.
		/// </summary>
		public static RewardType ToEnum(this string value, RewardType defaultValue) 
		{
			RewardType item;
			if (StringToRewardType.TryGetValue(value, out item))
				return item;

			return defaultValue;
		}
		#endregion

		#region Dictionaries
		static EnumCaster()
		{
			// Each boost appears under its enum name and its lowercase form; NONE has only its
			// enum name, so "none" falls back to defaultValue.
			StringToBoostType = new Dictionary<string, BoostType>
			{
				{BoostType.NONE.ToString(), BoostType.NONE},
				{BoostType.POLICE.ToString(), BoostType.POLICE},
				{BoostType.CLEAN.ToString(), BoostType.CLEAN},
				{BoostType.REWIND.ToString(), BoostType.REWIND},
				{BoostType.JOKER.ToString(), BoostType.JOKER},
				{BoostType.MEGAPOLICE.ToString(), BoostType.MEGAPOLICE},
				{BoostType.POLICE.ToString().ToLower(), BoostType.POLICE},
				{BoostType.CLEAN.ToString().ToLower(), BoostType.CLEAN},
				{BoostType.REWIND.ToString().ToLower(), BoostType.REWIND},
				{BoostType.JOKER.ToString().ToLower(), BoostType.JOKER},
				{BoostType.MEGAPOLICE.ToString().ToLower(), BoostType.MEGAPOLICE}
			};

			StringToRewardType = new Dictionary<string, RewardType>
			{
				{RewardType.NONE.ToString(), RewardType.NONE},
				{RewardType.COIN.ToString(), RewardType.COIN},
				{"money", RewardType.COIN},
				{"heart", RewardType.LIFE},
				{RewardType.LIFE.ToString(), RewardType.LIFE},
				{RewardType.CLEAN.ToString(), RewardType.CLEAN},
				{RewardType.REWIND.ToString(), RewardType.REWIND},
				{RewardType.POLICE.ToString(), RewardType.POLICE},
				{RewardType.JACKPOT.ToString(), RewardType.JACKPOT},
				{RewardType.MEDIUM_JACKPOT.ToString(), RewardType.MEDIUM_JACKPOT},
				{RewardType.SMALL_JACKPOT.ToString(), RewardType.SMALL_JACKPOT},
				{RewardType.FUEL.ToString(), RewardType.FUEL},

				{RewardType.COIN.ToString().ToLower(), RewardType.COIN},
				{RewardType.LIFE.ToString().ToLower(), RewardType.LIFE},
				{RewardType.CLEAN.ToString().ToLower(), RewardType.CLEAN},
				{RewardType.REWIND.ToString().ToLower(), RewardType.REWIND},
				{RewardType.POLICE.ToString().ToLower(), RewardType.POLICE},
				{RewardType.JACKPOT.ToString().ToLower(), RewardType.JACKPOT},
				{RewardType.MEDIUM_JACKPOT.ToString().ToLower(), RewardType.MEDIUM_JACKPOT},
				{RewardType.SMALL_JACKPOT.ToString().ToLower(), RewardType.SMALL_JACKPOT},
				{RewardType.FUEL.ToString().ToLower(), RewardType.FUEL}
			};
		}
		#endregion
	}
}
