/*
 * Declares one method returning a bool, named for showing a prolong only when possible.
 */
namespace Welnevan.Controller.Services.FreeBoostService
{
    public interface IFreeBoostProlongPresenter
    {
        bool ShowProlongIfPossible();
    }
}
