/*
 * Pairs a level with a score through its only constructor.
 */
namespace Welnevan.Model.Scores
{
	public class ScoreToSendModel
	{
		public int level;
		public int score;

		public ScoreToSendModel(int level, int score)
		{
			this.level = level;
			this.score = score;
		}
	}
}
