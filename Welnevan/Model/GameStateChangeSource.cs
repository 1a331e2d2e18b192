/*
 * Source of a game state change, Default or Synchronization, with values 0 and 1.
 */
namespace Welnevan.Model
{
	public enum GameStateChangeSource
	{
		Default,
		Synchronization
	}
}
