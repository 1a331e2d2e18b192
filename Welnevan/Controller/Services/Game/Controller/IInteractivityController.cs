/*
 * Declares an interaction-enabled query and notifications for the start and end of a spawn.
 */
namespace Welnevan.Controller.Services.Game.Controller
{
    public interface IInteractivityController
    {
        bool IsInteractionEnabled();
        void SpawnStarted();
        void SpawnEnded();
    }
}
