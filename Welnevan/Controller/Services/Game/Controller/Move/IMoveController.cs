/*
 * Declares settable rail and car move strategies, an in-progress flag, a spawn hook taking an int
 * direction, a direction reset, and removal when unlocked.
 */
using Welnevan.View;

namespace Welnevan.Controller.Services.Game.Controller.Move
{
    public interface IMoveController : Destroyable
    {
        IMoveStrategy RailMoveStrategy { get; set; }
        IMoveStrategy CarMoveStrategy { get; set; }
        bool InProgress { get; }
        void OnSpawn(int direction);
        void ResetDirection();
        void RemoveOnUnlocked();
    }
}
