/*
 * Declares a single click handler for the star race icon flow.
 */
namespace Welnevan.View.Elements
{
    public interface IStarRaceIconFlow
    {
        void Clicked();
    }
}
