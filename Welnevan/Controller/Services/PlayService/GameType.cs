/*
 * Kinds of game played: Default, Happening and MiniEpisode, with Default as the zero value.
 */
namespace Welnevan.Controller.Services.PlayService
{
	public enum GameType
	{
		Default,
		Happening,
		MiniEpisode
	}
}
