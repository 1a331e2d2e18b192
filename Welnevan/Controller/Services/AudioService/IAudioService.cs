/*
 * Plays named sounds, hands out sound clips and the music player, and turns music or effects on
 * and off by CarAudioType.
 */
using UnityEngine;

namespace Welnevan.Controller.Services.AudioService
{
	public interface IAudioService
	{
		bool IsSoundOn { get; }
		bool IsMusicOn { get; }

		IMusicPlayer MusicPlayer { get; }

		ISoundClip GetSoundClip (string sound);

		void Play (string sound, float volumeScale = 1);

		void Disable (CarAudioType audioType);

		void Enable (CarAudioType audioType);
	}
}
