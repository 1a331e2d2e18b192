/*
 * Declares a single parameterless Estimate that returns an int.
 */
namespace Welnevan.Controller.Services.Game.Controller.MovesNeeded
{
    public interface IMovesNeededEstimator
    {
        int Estimate();
    }
}
