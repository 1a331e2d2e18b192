/*
 * Declares a board behaviour contract in which Init receives the board model and view, while
 * Update and Destroy take no arguments.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;

namespace Welnevan.Controller.Services.Game.Controller.Behaviours
{
    public interface IBehaviour
    {
        void Update();
        void Destroy();
        void Init(IBoardModel model, IBoardView view);
    }
}
