// Stand-in for Unity's UnityEngine.AudioClip, AudioSource and UnityEngine.Audio.AudioMixer (the engine is not here): silent; a source "plays" for its clip's length in game time.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal AudioClip(string name)
        {
            this.name = name;
            length = 1f;
        }

        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip(name);
            clip.length = frequency > 0 ? (float)lengthSamples / frequency : 0f;
            return clip;
        }
    }

    public sealed class AudioSource : Behaviour
    {
        private float playingUntil = -1f;

        public AudioSource()
        {
            volume = 1f;
        }

        public AudioClip clip { get; set; }

        public bool loop { get; set; }

        public float volume { get; set; }

        public bool isPlaying
        {
            get { return playingUntil >= 0f && (loop || Time.time < playingUntil); }
        }

        public void Play()
        {
            playingUntil = Time.time + (clip == null ? 0f : clip.length);
        }

        public void PlayDelayed(float delay)
        {
            playingUntil = Time.time + delay + (clip == null ? 0f : clip.length);
        }

        /// <summary>
        /// Does nothing at all; only Play and PlayDelayed make isPlaying true here.
        /// </summary>
        public void PlayOneShot(AudioClip clip)
        {
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }

        public void Stop()
        {
            playingUntil = -1f;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            // Takes any name and returns true; Unity returns false for a name the mixer does not
            // expose.
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return values.TryGetValue(name, out value);
        }
    }
}
