/*
 * Returns an int chosen from spin rewards, given a dictionary mapping int ids to counts.
 */
using System.Collections.Generic;

using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.SpinService
{
	public interface IRewardPicker
	{
		int Pick(IList<SpinReward> rewards, Dictionary<int, int> idToCount);
	}
}
