/*
 * Pairs a level number with the time it was last updated.
 */
namespace Welnevan.Model.Scores
{
	public class LevelModel
	{
		public int Level;
		
		public System.DateTime LastUpdate;

		public LevelModel()
		{
		}

		public LevelModel(int level, System.DateTime time)
		{
			Level = level;
			LastUpdate = time;
		}
	}
}
