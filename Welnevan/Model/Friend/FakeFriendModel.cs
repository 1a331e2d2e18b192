/*
 * Plain data holder for a fake friend; the constructor stores its name argument in Id.
 */
namespace Welnevan.Model.Friend
{
	public class FakeFriend
	{
		public int    Position;
		public string Url;
		public string Id;

		public FakeFriend(int position, string url, string name)
		{
			Position = position;
			Url = url;
			Id = name;
		}

		public FakeFriend()
		{
		}
	}
}
