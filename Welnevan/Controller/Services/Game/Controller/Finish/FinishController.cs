/*
 * Decides how a round ends and runs its banner sequence. FinishIfShould checks three conditions,
 * raises one game-finish event if any holds, then handles only the first true one in fixed
 * priority: completed target, then the no-space flag, then no moves left. A completed target waits
 * for the view locker to reach zero before informing the game service, and may then show the won
 * banner after a short delay. That banner's completion either starts a rush or finishes the model.
 * Lose and the no-space path show their own banners and finish the model afterwards.
 */
using System;
using Welnevan.Controller.Services.AudioService;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Services.TweenService;

namespace Welnevan.Controller.Services.Game.Controller.Finish
{
    public class FinishController : IFinishController
    {
        public Action OnFinishCallback { get; set; }

        /// <summary>
        /// Seconds between switching to the happy music and showing the won banner.
        /// </summary>
        private const float offset = 0.5f;

        private readonly IBoardModel Model;

        private readonly IBoardView View;

        /// <summary>
        /// Pending delay before the won banner; Destroy removes it together with the unlock
        /// subscription.
        /// </summary>
        private ITween delayTween;

        public FinishController(IBoardModel model, IBoardView view)
        {
            Model = model;
            View = view;
        }

        // Implementation of Destroyable

        public void Destroy()
        {
            View.TweenService.Remove(delayTween);
            delayTween = null;

            // Removing a handler that was never added is allowed for C# events, so Destroy works
            // whether or not the deferred path ran.
            View.Locker.OnUnlocked -= OnFinish;
        }

        // Implementation of IFinishController

        public void FinishIfShould()
        {
            bool isTargetComplete = Model.TargetController.IsComplete();
            // True when ArrowModule.IsAnyEmpty returns false; this flag selects the no-space
            // ending.
            bool isAnyEmpty = !Model.ArrowModule.IsAnyEmpty();
            bool isNoMoreMoves = !Model.MovesLeftController.HasMoreMoves();

            // The event is raised once for any ending, before the branches below pick which one
            // runs.
            if (isTargetComplete || isAnyEmpty || isNoMoreMoves)
            {
                Model.EventService.GameFinish();
            }

            // Order matters: if the target is complete and moves are also gone, only the won path
            // runs.
            if (isTargetComplete)
            {
                OnTargetFinished();
                return;
            }

            if (isAnyEmpty)
            {
                FinishWhenNoSpace();
                return;
            }

            if (isNoMoreMoves)
            {
                // With no moves left, the model's Continue takes over instead of a banner shown
                // here.
                Model.Continue();
                return;
            }
        }

        public void Lose()
        {
            View.AudioService.MusicPlayer.Stop(MusicType.Game);
            View.AudioService.Play("banner_game_lost");
            // The lost banner's title is a fixed translation key, and its body key comes from the
            // current target.
            View.AnimationService.GetResultBanerAnimation(false, View.TranslationService.Translate("GameLost_Title"),
                View.TranslationService.Translate(Model.Target.lostLockit))
                .Done(OnResultBanerLoseComplete)
                .SetParent(View.LayerService.GetPopupCanvas())
                .Build();
        }

        // Private Methods

        private void FinishWhenNoSpace()
        {
            View.AudioService.MusicPlayer.Stop(MusicType.Game);
            // The car view is blended while the no-space banner plays; OnEndOfSpaceBanerFinished
            // hides the blend before the model finishes.
            View.CarView.ShowBlend(0.4f, 0, 0, 0);
            View.AnimationService
                .GetEndOfSpaceBanerAnimation(View.TranslationService.Translate("GameEndOfSpaceBaner_Description"))
                .Done(OnEndOfSpaceBanerFinished)
                .SetParent(View.LayerService.GetPopupCanvas())
                .Build();
        }

        private void OnEndOfSpaceBanerFinished()
        {
            View.CarView.HideBlend();
            Model.Finish();
        }

        private void OnTargetFinished()
        {
            // A zero locker value finishes at once; otherwise the finish is deferred until the
            // locker's OnUnlocked event fires.
            if (View.Locker.Value == 0)
            {
                OnFinish();
                return;
            }

            Model.MoveController.RemoveOnUnlocked();
            View.Locker.OnUnlocked += OnFinish;
        }

        private void OnFinish()
        {
            // Unsubscribing first means each subscription triggers OnFinish at most once, whether
            // it is called directly or from the event.
            View.Locker.OnUnlocked -= OnFinish;
            Model.GameService.OnTargetCompleted();

            // If the game service does not allow finishing, nothing more happens here: no music
            // change and no banner.
            if (Model.GameService.CanFinishComplexGame() == true)
            {
                View.AudioService.MusicPlayer.Stop(MusicType.Game);
                View.AudioService.MusicPlayer.Play(MusicType.Happy);
                delayTween = View.TweenService.Delay(offset, Finish);
            }
        }

        private void Finish(ITween tween)
        {
            delayTween = null;
            View.AudioService.Play("banner_game_won");
            View.AnimationService.GetResultBanerAnimation(true, View.TranslationService.Translate("GameWon_Title"),
                View.TranslationService.Translate(Model.Target.wonLockit))
                .Done(OnResultBanerWonComplete)
                .Build();
        }

        private void OnResultBanerLoseComplete()
        {
            Model.Finish();
        }

        private void OnResultBanerWonComplete()
        {
            // The rush runs only when a rush controller exists, the target is still complete and
            // moves remain. For example, winning with 3 moves left starts the rush, while winning
            // on the last move finishes the model.
            if (Model.RushController != null
                && Model.TargetController.IsComplete()
                && Model.MovesLeftController.HasMoreMoves())
            {
                Model.RushController.Execute();
            }
            else
            {
                Model.Finish();
            }

            // The callback fires after either branch.
            if (OnFinishCallback != null)
            {
                OnFinishCallback();
            }
        }
    }
}
