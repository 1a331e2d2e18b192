using UnityEngine;
using UnityEngine.Audio;

namespace Welnevan.View
{
	/// <summary>
	/// The sounds of the game, kept on the Reference prefab: the effect clips (played by their
	/// name), the mixer whose volumes the sound and music switches set, and the three music tracks.
	/// </summary>
	public class AudioReference : MonoBehaviour
	{
		public AudioClip[] sources = new AudioClip[0];
		public AudioMixer mixer;
		public AudioClip gameMusicClip;
		public AudioClip menuMusicClip;
		public AudioClip happyMusicClip;
	}
}
