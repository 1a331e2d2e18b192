/*
 * Initializable service that shows a game view for a background prefab name and holds the current
 * ICarView.
 */
using Welnevan.Controller.Services.Game.Controller;
using Welnevan.Model.Game;
using Welnevan.View;

namespace Welnevan.Controller.Services.ViewService
{
    public interface IViewService : Initializable
    {
        IGameView ShowGame(string backgroundPrefab);

        ICarView CarView { get; set; }
    }
}
