/*
 * Adds a parameterless Play to the ISoundPlayer contract.
 */
namespace Welnevan.Controller.Services.Game.Controller.Sound
{
    public interface ISingleSoundPlayer: ISoundPlayer
    {
        void Play();
    }
}
