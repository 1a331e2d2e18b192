/*
 * Megaboost states with implicit values 0 to 3, from Intro to Ended.
 */
namespace Welnevan.Model.Player
{
	public enum MegaboostState
	{
		Intro,
		Teaser,
		Prolong,
		Ended
	}
}
