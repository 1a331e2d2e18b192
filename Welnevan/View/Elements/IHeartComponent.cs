/*
 * Adds switching button interaction off and on to a destroyable, initializable component.
 */
using Welnevan.Controller.Services.Game.Controller;

namespace Welnevan.View.Elements
{
    public interface IHeartComponent : Destroyable, Initializable
    {
        void DisableButtons();
        void EnableButtons();
    }
}
