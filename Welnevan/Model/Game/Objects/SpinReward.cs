/*
 * A named reward with a weight, info text, importance and reward id.
 */
namespace Welnevan.Model.Game.Objects
{
	public class SpinReward : NamedReward
	{
		public int weight;
		public string infoText;
		public int importance;
		public int rewardId;
	}
}
