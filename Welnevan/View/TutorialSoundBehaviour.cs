using Welnevan.Controller.Services.AudioService;
using UnityEngine;

namespace Welnevan.View
{
	/// <summary>
	/// Sits on a tutorial screen; the screen's animation clips call <see cref="PlaySound"/> by animation event
	/// with the name of the sound to play at that frame.
	/// </summary>
	public class TutorialSoundBehaviour : MonoBehaviour
	{
		private IAudioService audioService;

		public void Init(IAudioService audioService)
		{
			this.audioService = audioService;
		}

		public void PlaySound(string sound)
		{
			// Events that arrive before Init, or without a sound name, are ignored.
			if (audioService != null && !string.IsNullOrEmpty(sound))
			{
				audioService.Play(sound);
			}
		}
	}
}
