/*
 * Plays the hit reaction for a stake object. Execute stores the completion callback and hits
 * either at once or after a 0.4 second delay, depending on the participant count. At stake values
 * 2 and 1, Hit swaps the asset and completes immediately; at other values it scales the object
 * down, shows sparkles and removes the field from the board before completing. Destroy cancels
 * pending tweens and disposes the sparkles.
 */
using Welnevan.Controller.Services.Game.Controller.MovesNeeded;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.TweenService;
using Welnevan.Controller.Utils;
using Welnevan.Controller.Utils.Pool;
using Welnevan.Model;
using UnityEngine;

namespace Welnevan.Controller.Services.Game.View.Hit
{
    public class StakeHit : IHit
    {
        public static readonly int SparkleCount = 3;

        private SparkleAnimator sparkleAnimator;
        private readonly IBoardView View;

        private IFieldView FieldView;

        private System.Action OnDone;

        private ITween scaleDownTween;
        private ITween hitTween;

        /// <summary>
        /// True while a delayed hit is pending and its callback has not yet been called.
        /// </summary>
        private bool shouldDoneBeCalled;

        public StakeHit(IBoardView view)
        {
            View = view;
        }

        public void Init(IFieldView field)
        {
            FieldView = field;
        }

        public void Destroy()
        {
            RemoveTweens();

            if (sparkleAnimator != null)
            {
                sparkleAnimator.Dispose();
            }
        }

        /// <summary>
        /// If the previous delayed hit never ran, its callback is called first so it is not lost
        /// when replaced. A participant count of 0 hits immediately; any other count waits 0.4
        /// seconds.
        /// </summary>
        public void Execute(System.Action onComplete, int participantsCount, HitType type)
        {
            if (shouldDoneBeCalled)
            {
                OnDone();
            }

            OnDone = onComplete;
            RemoveTweens();
            if (participantsCount == 0)
            {
                Hit();
                return;
            }

            shouldDoneBeCalled = true;
            hitTween = View.TweenService.Delay(0.4f, HitDelayed);
        }

        /// <summary>
        /// hitTween is cleared first so a later RemoveTweens does not try to remove the finished
        /// tween.
        /// </summary>
        private void HitDelayed(ITween tw)
        {
            hitTween = null;
            Hit();
        }

        private void Hit()
        {
            shouldDoneBeCalled = false;
            // The asset is picked by StakeTypes.GetStake from the model's current Stake and Color.
            if (FieldView.Model.Stake == 2)
            {
                AnimateFromThreeToTwo(FieldView.Model);
            }
            else if(FieldView.Model.Stake == 1)
            {
                AnimateFromTwoToOne(FieldView.Model);
            }
            else
            {
                scaleDownTween = View.TweenService.ScaleDownCar(FieldView.GO, OnScaleFinished);
            }

            FieldView.Model.ReplaceAnimation(AnimationHashes.NONE);
            View.Model.SoundController.StakePlayer.Play();
        }

        private void AnimateFromTwoToOne(IFieldModel model)
        {
            FieldView.Model.ReplaceAsset(StakeTypes.GetStake(model.Stake, model.Color));
            FieldView.Model.ReplaceAnimation(AnimationHashes.FROM_TWO_TO_ONE);
            OnDone();
        }

        private void AnimateFromThreeToTwo(IFieldModel model)
        {
            FieldView.Model.ReplaceAsset(StakeTypes.GetStake(model.Stake, model.Color));
            FieldView.Model.ReplaceAnimation(AnimationHashes.FROM_THREE_TO_TWO);
            OnDone();
        }

        /// <summary>
        /// Both references are nulled after removal, so a repeated call has no effect.
        /// </summary>
        private void RemoveTweens()
        {
            if (hitTween != null)
            {
                View.TweenService.Remove(hitTween);
            }
            hitTween = null;

            if (scaleDownTween != null)
            {
                View.TweenService.Remove(scaleDownTween);
            }
            scaleDownTween = null;
        }

        /// <summary>
        /// The object is hidden before the sparkle plays; the field stays on the board until the
        /// sparkle finishes.
        /// </summary>
        private void OnScaleFinished(ITween tw)
        {
            scaleDownTween = null;
            sparkleAnimator = Pool<SparkleAnimator>.Create().SpawnDefault(View, FieldView.GO.transform.position, OnSparkleDone);
            FieldView.GO.SetActive(false);
        }

        /// <summary>
        /// Removes the field from the board's list and grid and raises its OnDestroy before
        /// reporting completion.
        /// </summary>
        private void OnSparkleDone()
        {
            View.Model.DestroyField(FieldView.Model);
            OnDone();
        }
    }
}
