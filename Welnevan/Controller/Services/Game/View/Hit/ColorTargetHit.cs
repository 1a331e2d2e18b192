using Welnevan.Controller.Services.TweenService;
using Welnevan.Controller.Utils.Pool;
using Welnevan.Model;

namespace Welnevan.Controller.Services.Game.View.Hit
{
    /// <summary>
    /// Hit of a coloured target: it has one look, so a hit that leaves value on its tile only plays its change
    /// animation; the last one sends it to the target icon and it leaves the board in a sparkle.
    /// </summary>
    public class ColorTargetHit : BollardHit
    {
        private SparkleAnimator sparkleAnimator;

        public ColorTargetHit(IBoardView view) : base(view)
        {
        }

        /// <summary>
        /// No sprite swap and no sound, unlike the staged targets. OnDone is owed until the 0.12 s
        /// delay ends.
        /// </summary>
        protected override void OnNext(int value)
        {
            onDoneCount += 1;
            Tweens.Add(View.TweenService.Delay(0.12f, OnChangeAnimationCompleted));
            FieldView.Model.ReplaceAnimation(AnimationHashes.CHANGE);
        }

        protected override void OnComplete()
        {
            View.Model.FlyAnimationController.AnimateTarget(FieldView.Model.Position);
            sparkleAnimator = Pool<SparkleAnimator>.Create().SpawnDefault(View, FieldView.GO.transform.position, OnSparkleDone);
        }

        protected override void OnDestroy()
        {
            if (sparkleAnimator != null)
            {
                sparkleAnimator.Dispose();
            }
        }

        private void OnChangeAnimationCompleted(ITween obj)
        {
            Tweens.Remove(obj);
            // Pays this hit's OnDone before the owed count is lowered.
            OnDone();
            onDoneCount -= 1;
        }

        private void OnSparkleDone()
        {
            View.Model.DestroyField(FieldView.Model);
            // onDoneCount + 1 calls: this hit's own OnDone plus each change still owed.
            while (onDoneCount-- >= 0)
            {
                OnDone();
            }
        }
    }
}
