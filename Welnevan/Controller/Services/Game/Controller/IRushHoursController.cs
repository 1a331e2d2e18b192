/*
 * Declares a single parameterless Execute with no result.
 */
namespace Welnevan.Controller.Services.Game.Controller
{
    public interface IRushHoursController
    {
        void Execute();
    }
}
