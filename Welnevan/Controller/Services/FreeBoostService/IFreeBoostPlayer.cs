/*
 * Declares a single PlayNext operation with no arguments or result.
 */
namespace Welnevan.Controller.Services.FreeBoostService
{
    public interface IFreeBoostPlayer
    {
        void PlayNext();
    }
}
