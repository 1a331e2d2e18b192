/*
 * Wraps a single integer Seed, set by the one-argument constructor.
 */
namespace Welnevan.Model.Friend

{
	public class FakeFriendsSeed
	{
		public int Seed;

		public FakeFriendsSeed()
		{
		}

		public FakeFriendsSeed(int seed)
		{
			Seed = seed;
		}
	}
}
