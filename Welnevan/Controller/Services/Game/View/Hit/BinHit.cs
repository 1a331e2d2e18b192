/*
 * Plays each hit on a bin, a BollardHit whose tile value gives its stage. While value is left, a
 * hit plays the change animation and stake sound, and 0.12 s later sets the sprite for the value
 * the tile then holds and reports done. The last hit sends the bin to the target icon and spawns a
 * pooled sparkle. When the sparkle ends, the field leaves the board model and every OnDone still
 * owed is paid.
 */
using Welnevan.Controller.Services.Game.Controller.MovesNeeded;
using Welnevan.Controller.Services.TweenService;
using Welnevan.Controller.Utils;
using Welnevan.Controller.Utils.Pool;
using Welnevan.Model;
using Welnevan.View;

namespace Welnevan.Controller.Services.Game.View.Hit
{
    public class BinHit : BollardHit
    {
        /// <summary>The stages of a bin (CreateBollardProcess); its sprites are numbered from the full one.</summary>
        public const int MaxStage = 1;

        private SparkleAnimator sparkleAnimator;

        public BinHit(IBoardView view) : base(view)
        {
        }

        protected override void OnNext(int value)
        {
            // Marks this hit as owing an OnDone until its change delay ends; OnSparkleDone pays
            // whatever is still owed.
            onDoneCount += 1;
            Tweens.Add(View.TweenService.Delay(0.12f, OnChangeAnimationCompleted));
            FieldView.Model.ReplaceAnimation(AnimationHashes.CHANGE);
            View.Model.SoundController.StakePlayer.Play();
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
            FieldView.Model.ReplaceSprite(GetAssetByTargetValue(View.Model.GetTileValue(FieldView.Model.Position.x, FieldView.Model.Position.y)));
            OnDone();
            onDoneCount -= 1;
        }

        private void OnSparkleDone()
        {
            View.Model.DestroyField(FieldView.Model);
            // Calls OnDone onDoneCount plus one times: once for this final hit and once for each
            // change still pending. With onDoneCount 1 it calls twice and leaves the count at -2.
            while (onDoneCount-- >= 0)
            {
                OnDone();
            }
        }

        private string GetAssetByTargetValue(int target)
        {
            // Sprite numbers count from the full bin: with MaxStage 1, tile value 1 gives Path +
            // "0" and value 0 gives Path + "1".
            return Path + (MaxStage - target);
        }
    }
}
