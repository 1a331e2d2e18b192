/*
 * A Reward that also carries a name.
 */
namespace Welnevan.Model.Game.Objects
{
	public class NamedReward : Reward
	{
		public string name;
	}
}
