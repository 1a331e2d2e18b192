/*
 * Holds a score together with friend, player and fake friend slots.
 */
using Welnevan.Model.Friend;
using Welnevan.Model.Player;


namespace Welnevan.Model.Scores
{
	public class GamerRank
	{
		public ScoreModel score;

		public Friend.Friend friend;

		public Model.Player.Player player;

		public FakeFriend fakeFriend;
	}
}
