/*
 * Describes a map episode: name, number, vertical position, background and coin reward; the full
 * constructor sets every field except coinReward.
 */
using Welnevan.Model.Static;

namespace Welnevan.Model.Game
{
	public class Episode : CarStaticData
	{
		public string name;
		public int episode;
		public float yPos;
		public string background;
		public int coinReward;

		public Episode()
		{
		}

		public Episode(string name, int episdoe, float yPos, string background = "")
		{
			this.name = name;
			this.episode = episdoe;
			this.yPos = yPos;
			this.background = background;
		}
	}
}
