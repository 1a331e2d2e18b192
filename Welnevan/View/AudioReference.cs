using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

namespace Welnevan.View
{
	/// <summary>
	/// The sounds of the game, kept on the Reference prefab: the effect clips (played by their
	/// name), the mixer whose volumes the sound and music switches set, and the three music tracks.
	/// The prefab's art would hold the effect clips; here their names are read from Resources/Sounds.
	/// </summary>
	public class AudioReference : MonoBehaviour
	{
		public const string SoundsPath = "Sounds";

		public AudioClip[] sources = new AudioClip[0];
		public AudioMixer mixer;
		public AudioClip gameMusicClip;
		public AudioClip menuMusicClip;
		public AudioClip happyMusicClip;

		private void Awake()
		{
			// Clips set on the prefab take precedence, so the Sounds list in Resources is read
			// only when the array is empty.
			if (sources.Length > 0)
			{
				return;
			}
			TextAsset text = Resources.Load<TextAsset>(SoundsPath);
			SoundList list = text == null ? null : JSON.Parse<SoundList>(text.text);
			// If the asset is missing or has no list, the method returns and the array stays
			// empty.
			if (list == null || list.sources == null)
			{
				return;
			}
			sources = new AudioClip[list.sources.Count];
			for (int i = 0; i < sources.Length; i++)
			{
				// Each name becomes a one-second mono clip: 44100 samples at 44100 Hz. The name is
				// what an effect is played by.
				sources[i] = AudioClip.Create(list.sources[i], 44100, 1, 44100, false);
			}
		}

		private class SoundList
		{
			public List<string> sources;
		}
	}
}
