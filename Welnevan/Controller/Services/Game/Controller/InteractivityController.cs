/*
 * Decides whether the player may act now. No spawn may be running, the view locker must be
 * unlocked, no GUI animation or move may be in progress, moves must remain and the target must be
 * unfinished. SpawnStarted and SpawnEnded must be called in pairs, or input stays blocked.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.View;

namespace Welnevan.Controller.Services.Game.Controller
{
    public class InteractivityController : IInteractivityController
    {
        private readonly IBoardModel Model;
        private readonly IBoardView View;
        private bool isSpawnInProgress;

        public InteractivityController(IBoardView view, IBoardModel model)
        {
            View = view;
            Model = model;
        }

        public bool IsInteractionEnabled()
        {
            return !isSpawnInProgress && View.Locker.IsUnlocked() && !View.IsGuiAnimationLock && !Model.MoveController.InProgress && Model.MovesLeftController.HasMoreMoves() && !Model.TargetController.IsComplete();
        }

        public void SpawnEnded()
        {
            isSpawnInProgress = false;
        }

        public void SpawnStarted()
        {
            isSpawnInProgress = true;
        }
    }
}
