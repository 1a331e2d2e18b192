/*
 * Adds a match sound by count, car in and car out sounds, and points sounds that take a float
 * delay.
 */
namespace Welnevan.Controller.Services.Game.Controller.Sound
{
    public interface IMainSoundQueuePlayer : ISoundPlayer
    {
        void Match(int count);
        void CarOut();
        void CarIn();
        void Points(float delay);
        void SpecialPoints(float delay);
        
    }
}
