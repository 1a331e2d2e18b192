/*
 * Implements IAudioService with methods that do nothing, so sound requests are silently ignored.
 */
using Welnevan.Controller.Config;

namespace Welnevan.Controller.Services.AudioService
{
	public class AudioServiceEmpty : IAudioService
	{
		public AudioServiceEmpty()
		{
		}

		public void Play(string sound)
		{
		}

		public void PlayOnly(string sound)
		{
		}
	}
}
