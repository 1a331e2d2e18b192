/*
 * Wraps one AudioClip in its own AudioSource, created from the "Player" prefab and named after the
 * clip, offering one-shot playback that can overlap and a looping mode.
 */
using UnityEngine;

namespace Welnevan.Controller.Services.AudioService
{
	public class SoundClip : ISoundClip
	{
		private readonly IApplicationServices Services;
		private readonly AudioClip AudioClip;
		private AudioSource audioSource;

		public SoundClip(IApplicationServices services, AudioClip audioClip)
		{
			this.Services = services;
			this.AudioClip = audioClip;
			audioSource = CreateAudioSource();
		}

		public ISoundClip Play(float volumeScale = 1f)
		{
			audioSource.PlayOneShot(AudioClip, volumeScale);
			return this;
		}

		public void Stop()
		{
			audioSource.loop = false;
			audioSource.Stop();
		}

		/// <summary>
		/// Play restarts the assigned clip from its start; StopLooping lets the current pass
		/// finish, whereas Stop ends it at once.
		/// </summary>
		public ISoundClip PlayLooping()
		{
			audioSource.loop = true;
			audioSource.Play();
			return this;
		}

		public void StopLooping()
		{
			audioSource.loop = false;
		}

		private AudioSource CreateAudioSource()
		{
			// Setting name on the component renames its GameObject, so the clip name shows in the
			// scene hierarchy.
			GameObject sourceObject = Services.PrefabFactoryService.Create("Player");
			audioSource = sourceObject.GetComponent<AudioSource>();
			audioSource.clip = AudioClip;
			audioSource.name = AudioClip.name;
			return audioSource;
		}
	}
}
