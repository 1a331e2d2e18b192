/*
 * Supplies the spin reward list and draws an int from a given list.
 */
using System.Collections.Generic;

using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.SpinService
{
	public interface ISpinRewardProvider
	{
		IList<SpinReward> GetRewards();
		int DrawReward(IList<SpinReward> rewards);
	}
}
