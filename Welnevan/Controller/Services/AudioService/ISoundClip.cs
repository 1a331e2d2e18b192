/*
 * Controls one sound clip; Play and PlayLooping return the clip, so calls can chain.
 */
namespace Welnevan.Controller.Services.AudioService
{
	public interface ISoundClip
	{
		ISoundClip Play (float volumeScale = 1);

		void Stop ();

		ISoundClip PlayLooping ();

		void StopLooping ();
	}
}
