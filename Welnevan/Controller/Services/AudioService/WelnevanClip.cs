/*
 * Plays one audio clip through a lazily created audio source and tracks when it has finished. Play
 * starts the clip with PlayOneShot and asks the tween service to call back after the clip's
 * length. That callback clears InProgress and runs any pending finish callback once.
 */
using System;
using UnityEngine;

namespace Welnevan.Controller.Services.AudioService
{
	internal class WelnevanClip
	{
		private readonly AudioClip AudioClip;
		private readonly IApplicationServices Services;
		
		private AudioSource audioSource;
		private Action onComplete;

		public WelnevanClip(IApplicationServices services, AudioClip audioClip)
		{
			this.Services = services;
			this.AudioClip = audioClip;
		}

		public bool InProgress { get; private set; }
		
		public void Play(Action onFinish)
		{
			this.onComplete = onFinish;
			this.Play();
		}

		public void Play()
		{
			this.InProgress = true;
			this.GetOrCreateAudioSource().PlayOneShot(this.AudioClip);
			// The end is timed by the clip's length rather than read from the source, so
			// InProgress clears after that many seconds.
			this.Services.TweenService.Delay(this.AudioClip.length, tween => OnAudioFinished());
		}

		private void OnAudioFinished()
		{
			this.InProgress = false;
			if (this.onComplete != null)
			{
				this.onComplete();
				this.onComplete = null;
			}
		}

		private AudioSource GetOrCreateAudioSource()
		{
			// The source is created from the "Audio/Player" prefab on the first play and reused
			// afterwards.
			return this.audioSource == null ? this.CreateAudioSource() : this.audioSource;
		}

		private AudioSource CreateAudioSource()
		{
			GameObject go = this.Services.PrefabFactoryService.Create("Audio/Player");
			this.audioSource = go.GetComponent<AudioSource>();
			this.audioSource.clip = this.AudioClip;
			return this.audioSource;
		}
	}
}
