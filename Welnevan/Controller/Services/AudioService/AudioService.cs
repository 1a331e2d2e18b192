/*
 * Loads sound clips and a mixer from the "Reference" prefab, keeps one SoundClip per clip name,
 * and switches the effects and music groups on or off by setting exposed mixer volumes in
 * decibels. Each switch also saves its state to player prefs under "fx_on" or "music_on", and the
 * constructor reads those same keys back, so the last choice survives restarts. Enable, Disable
 * and start-up all route through SetAudio, the one place where the mixer value, the saved flag and
 * IsSoundOn/IsMusicOn change together.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using Welnevan.View;

namespace Welnevan.Controller.Services.AudioService
{
	public class AudioService : IAudioService
	{
		public const string SfxVolumeParameter = "FxVolume";
		public const string MusicVolumeParameter = "MusicVolume";
		/// <summary>
		/// Mixer values are decibels: 0 leaves the group at full level, -80 is the mixer floor and
		/// silences it, and music plays 8 dB below full when on.
		/// </summary>
		public const float SfxOnVolume = 0.0f;
		public const float SfxOffVolume = -80.0f;
		public const float MusicOnVolume = -8.0f;
		public const float MusicOffVolume = -80.0f;

		public bool IsSoundOn { get; private set; }
		public bool IsMusicOn { get; private set; }
		public IMusicPlayer MusicPlayer { get; set; }

		private readonly IApplicationServices Services;
		private readonly AudioMixer AudioMixer;
		private readonly Dictionary<string, ISoundClip> NameToClips = new Dictionary<string, ISoundClip>();

		public AudioService(IApplicationServices services)
		{
			this.Services = services;
			var reference = services.PrefabFactoryService.Create("Reference").GetComponent<AudioReference>();
			// Null slots in the sources array are skipped; two clips with the same name would make
			// Add throw, since the clip name is the lookup key.
			for (int i = 0; i < reference.sources.Length; ++i)
			{
				if (reference.sources[i] != null)
				{
					NameToClips.Add(reference.sources[i].name, new SoundClip(services, reference.sources[i]));
				}
			}

			// The mixer must be assigned before InitAudio runs, because SetSfx and SetMusic write
			// to it.
			AudioMixer = reference.mixer;
			MusicPlayer = new MusicPlayer(services, reference);
			InitAudio(CarAudioType.Sfx, "fx_on");
			InitAudio(CarAudioType.Music, "music_on");
		}

		/// <summary>
		/// Throws KeyNotFoundException for an unknown name, unlike Play, which ignores it.
		/// </summary>
		public ISoundClip GetSoundClip(string sound)
		{
			return NameToClips[sound];
		}

		public void Play(string sound, float volumeScale = 1)
		{
			if (NameToClips.ContainsKey(sound))
			{
				NameToClips[sound].Play(volumeScale);
			}
		}

		public void Disable(CarAudioType audioType)
        {
			SetAudio(audioType, false);
        }

		public void Enable(CarAudioType audioType)
        {
			SetAudio(audioType, true);
        }


		private void InitAudio(CarAudioType type, string key)
		{
			// With no saved value the group starts on, and SetAudio then writes true, so the key
			// exists from then on.
			if (!Services.PlayerPrefsService.HasKey(key))
			{
				SetAudio(type, true);
				return;
			}
			SetAudio(type, Services.PlayerPrefsService.GetBool(key));
		}

		private void SetAudio(CarAudioType audioType, bool value)
        {
			// Any other CarAudioType value changes nothing.
			if (audioType == CarAudioType.Sfx)
            {
				SetSfx(value);
			}
			else if (audioType == CarAudioType.Music)
			{
				SetMusic(value);
			}
		}

		private void SetSfx(bool value)
		{
			AudioMixer.SetFloat(SfxVolumeParameter, value ? SfxOnVolume : SfxOffVolume);
			Services.PlayerPrefsService.SaveBool("fx_on", value);
			IsSoundOn = value;
		}

		private void SetMusic(bool value)
		{
			AudioMixer.SetFloat(MusicVolumeParameter, value ? MusicOnVolume : MusicOffVolume);
			Services.PlayerPrefsService.SaveBool("music_on", value);
			IsMusicOn = value;
		}



	}
}
