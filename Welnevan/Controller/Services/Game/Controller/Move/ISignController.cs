/*
 * Declares a Destroyable sign controller with a settable ISignHelper, an in-progress flag, Check,
 * Move and Reset, and a per-Point direction.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Utils;
using Welnevan.View;

namespace Welnevan.Controller.Services.Game.Controller.Move
{
    public interface ISignController : Destroyable
    {
        ISignHelper SignHelper { get; set; }
        bool InProgress { get; }
        bool Check();
        void Move();
        void Reset();
        int GetDirection(Point position);
    }
}
