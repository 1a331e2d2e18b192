/*
 * Adds a parameterless Bounce to the ISoundPlayer contract.
 */
namespace Welnevan.Controller.Services.Game.Controller.Sound
{
    public interface IBounceSoundQueuePlayer: ISoundPlayer
    {
         void Bounce();
    }
}
