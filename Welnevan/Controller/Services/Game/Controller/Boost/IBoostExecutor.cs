/*
 * Declares a boost executor that can be activated or cancelled.
 */
namespace Welnevan.Controller.Services.Game.Controller.Boost
{
    public interface IBoostExecutor
    {
        void Cancel();
        void Activate();
    }
}
