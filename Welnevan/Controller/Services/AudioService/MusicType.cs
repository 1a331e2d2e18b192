/*
 * Names the three music types the music player accepts: menu, game and happy.
 */
namespace Welnevan.Controller.Services.AudioService
{
	public enum MusicType
	{
		Menu,
		Game,
		Happy
	}
}
