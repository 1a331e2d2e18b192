using System;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.TweenService;
using Welnevan.Controller.Utils.Pool;

namespace Welnevan.Controller.Services.Game.View.Hit
{
    /// <summary>
    /// A stake run over by a roller (StakeBehaviour.Escape, all its stages at once): it shrinks away with the
    /// stake sound, leaves a sparkle and is gone from the board; then <see cref="Complete"/> tells the roller.
    /// </summary>
    public class StakeHitAction : IHitAction
    {
        private readonly IBoardView View;
        private readonly Action OnComplete;

        public StakeHitAction(IBoardView view, Action onComplete)
        {
            View = view;
            OnComplete = onComplete;
        }

        public void Execute(IFieldModel model, IFieldView view)
        {
            View.Model.SoundController.StakePlayer.Play();
            // The order is shrink, then hide, then sparkle at the stake's position, then destroy
            // the field. Complete tells the roller only at the very end.
            View.TweenService.ScaleDownCar(view.GO, delegate(ITween tw)
            {
                view.GO.SetActive(false);
                // The position is read after SetActive(false); the transform keeps its value while
                // the object is inactive.
                Pool<SparkleAnimator>.Create().SpawnDefault(View, view.GO.transform.position, delegate
                {
                    View.Model.DestroyField(model);
                    Complete();
                });
            });
        }

        public void Complete()
        {
            // OnComplete may be null. The hit then ends silently.
            if (OnComplete != null)
            {
                OnComplete();
            }
        }
    }
}
