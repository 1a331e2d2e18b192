/*
 * Links a seed string and a board number to a rating.
 */
using Welnevan.Model.Static;

namespace Welnevan.Model.Game
{
	public class SeedRating : CarStaticData
	{
		public string seed;
		public int board;
		public float rating;
	}
}
