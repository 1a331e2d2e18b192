/*
 * Declares a Destroyable move step with Init, Check, Move and Reset.
 */
using Welnevan.View;

namespace Welnevan.Controller.Services.Game.Controller.Move
{
    public interface IMovable:Destroyable
    {
        void Init();
        bool Check();
        void Move();
        void Reset();
    }
}
