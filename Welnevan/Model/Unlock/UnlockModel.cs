/*
 * Holds the unlocked BoostType values in a list that starts empty.
 */
using System.Collections.Generic;

namespace Welnevan.Model.Unlock
{
	public class UnlockModel
	{
		public List<BoostType> Unlocked = new List<BoostType>();
	}
}
