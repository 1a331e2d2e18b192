/*
 * Creates one AudioSource per music type from the "MusicPlayer" prefab, each preloaded with its
 * clip from the AudioReference, and starts or stops them by type. The sources play independently,
 * so switching tracks means stopping one type and playing another.
 */
using System.Collections.Generic;
using Welnevan.View;
using UnityEngine;

namespace Welnevan.Controller.Services.AudioService
{
    public class MusicPlayer : IMusicPlayer
    {
        public readonly Dictionary<MusicType, AudioSource> TypeToSource;

        public MusicPlayer(IApplicationServices services, AudioReference reference)
        {
            TypeToSource = new Dictionary<MusicType, AudioSource>
            {
                {MusicType.Game, CreateSource(services, reference.gameMusicClip) },
                {MusicType.Menu, CreateSource(services, reference.menuMusicClip) },
                {MusicType.Happy, CreateSource(services, reference.happyMusicClip) }
            };
        }

        public void Play(MusicType musicType, float delay = 0f)
        {
            // A source that is already playing is left alone, so repeated calls neither restart
            // the track nor reset its delay; delay is in seconds.
            if (!TypeToSource[musicType].isPlaying)
            {
                TypeToSource[musicType].PlayDelayed(delay);
            }
        }

        public void Stop(MusicType musicType)
        {
            if (TypeToSource[musicType].isPlaying)
            {
                TypeToSource[musicType].Stop();
            }
        }

        private AudioSource CreateSource(IApplicationServices services, AudioClip clip)
        {
            AudioSource source = services.PrefabFactoryService.Create("MusicPlayer").GetComponent<AudioSource>();
            source.clip = clip;
            return source;
        }
    }
}
