/*
 * A timed contest event that adds a starsToQualify value.
 */
namespace Welnevan.Model.Game.Objects
{
	public class StarRace : TimedContestEvent
	{
		public int starsToQualify;
	}
}
