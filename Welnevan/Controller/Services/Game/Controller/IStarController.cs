/*
 * Declares one read-only int, StarCount, and nothing else.
 */
namespace Welnevan.Controller.Services.Game.Controller
{
    public interface IStarController
    {
        int StarCount { get; }
    }
}
