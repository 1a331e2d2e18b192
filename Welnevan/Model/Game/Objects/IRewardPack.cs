/*
 * Reward pack with a settable list of T rewards and a read-only int list, both marked
 * StringifyIgnore.
 */
using System.Collections.Generic;

namespace Welnevan.Model.Game.Objects
{
	public interface IRewardPack <T> where T : Reward
	{
	    [StringifyIgnore]
		List<T> PackRewards { get; set; }
	    
	    [StringifyIgnore]
		List<int> Rewards { get; }
	}
}
