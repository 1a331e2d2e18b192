/*
 * Starts or stops a MusicType track; Play takes an optional delay that defaults to zero.
 */
namespace Welnevan.Controller.Services.AudioService
{
	public interface IMusicPlayer
	{
		void Play (MusicType musicType, float delay = 0);

		void Stop (MusicType musicType);
	}
}
