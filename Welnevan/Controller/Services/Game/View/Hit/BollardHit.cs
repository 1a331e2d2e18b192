using System;
using System.Collections.Generic;
using Welnevan.Controller.Services.TweenService;

namespace Welnevan.Controller.Services.Game.View.Hit
{
    /// <summary>
    /// Hit of a target that takes several hits (tire, wreck): the value left on its tile says the stage.
    /// While the tile still holds a value the target changes its look (<see cref="OnNext"/>), at zero it leaves
    /// the board (<see cref="OnComplete"/>). Every hit owes one call of <see cref="OnDone"/>;
    /// <see cref="onDoneCount"/> counts those a subclass still owes.
    /// </summary>
    public abstract class BollardHit : IHit
    {
        protected readonly IBoardView View;
        protected readonly List<ITween> Tweens = new List<ITween>();

        protected IFieldView FieldView;
        protected Action OnDone;
        /// <summary>
        /// Raised by OnNext and lowered when its delay ends.
        /// </summary>
        protected int onDoneCount;

        protected BollardHit(IBoardView view)
        {
            View = view;
        }

        /// <summary>The sprite path of the target's stages; the stage number is appended.</summary>
        protected string Path
        {
            get { return View.Model.Target.Sprite; }
        }

        public void Init(IFieldView fieldView)
        {
            FieldView = fieldView;
        }

        /// <summary>
        /// Each hit overwrites OnDone, so all owed calls go to the latest callback. A value of 0 or
        /// below ends the target.
        /// </summary>
        public void Execute(Action onComplete, int participantsCount, HitType type)
        {
            OnDone = onComplete;
            int value = View.Model.GetTileValue(FieldView.Model.Position.x, FieldView.Model.Position.y);
            if (value > 0)
            {
                OnNext(value);
            }
            else
            {
                OnComplete();
            }
        }

        /// <summary>
        /// Removing the pending delays keeps a change callback from firing after the view is gone.
        /// The subclass cleans up after that.
        /// </summary>
        public void Destroy()
        {
            for (int i = 0; i < Tweens.Count; i++)
            {
                View.TweenService.Remove(Tweens[i]);
            }
            Tweens.Clear();
            OnDestroy();
        }

        protected abstract void OnNext(int value);

        protected abstract void OnComplete();

        protected virtual void OnDestroy()
        {
        }
    }
}
