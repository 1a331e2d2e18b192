/*
 * Takes the car services and a GameState and applies a fix to that state.
 */
using Welnevan.Model.Player;

namespace Welnevan.Controller.Services.GameStateService
{
    public interface IGameStateFix
    {
        void Fix(ICarServices services, GameState gameState);
    }
}
