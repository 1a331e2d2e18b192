/*
 * Splits audio into music and sound effects for IAudioService Enable and Disable.
 */
namespace Welnevan.Controller.Services.AudioService
{
	public enum CarAudioType
	{
		Music,
		Sfx
	}
}
