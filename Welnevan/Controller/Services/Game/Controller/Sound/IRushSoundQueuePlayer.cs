/*
 * Adds a parameterless Rush to the ISoundPlayer contract.
 */
namespace Welnevan.Controller.Services.Game.Controller.Sound
{
    public interface IRushSoundQueuePlayer: ISoundPlayer
    {
        void Rush();
    }
}
