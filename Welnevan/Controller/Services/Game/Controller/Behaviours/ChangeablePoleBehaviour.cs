/*
 * Toggles two-state poles next to destroyed cars and hits them all once none is left in the ToRed
 * state. Car-destroy events and Escape both fill HelperSet. ProcessUnrepeated then flips,
 * animates, empties the set and checks for completion, in that order. activePolesCount tracks how
 * many poles are ToRed and starts from the full list size. When it reaches zero, the view is
 * locked; after a 0.75 delay every pole is hit and the listener is removed, unless a later toggle
 * has made a pole ToRed again.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.EventService;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Services.Game.View.Hit;
using Welnevan.Controller.Services.TweenService;
using Welnevan.Model;

namespace Welnevan.Controller.Services.Game.Controller.Behaviours
{
    public class ChangeablePoleBehaviour : IChangeablePoleBehaviour, IBehaviour
    {
        public readonly List<IFieldModel> Poles;

        /// <summary>
        /// Collects the poles touched by one event. Because it is a set, a pole beside two
        /// destroyed cars in the same event flips only once.
        /// </summary>
        public readonly HashSet<IFieldModel> HelperSet = new HashSet<IFieldModel>();

        private bool polesAlreadyDestroyed;

        private IBoardModel model;

        private IBoardView view;

        private int activePolesCount;

        public ChangeablePoleBehaviour(List<IFieldModel> poles)
        {
            Poles = poles;
            activePolesCount = Poles.Count;
        }

        public void Update()
        {
            if (activePolesCount == 0)
            {
                model.BehaviourController.DetachBehaviour(this);
            }
        }

        public void Init(IBoardModel model, IBoardView view)
        {
            this.model = model;
            this.view = view;
            model.EventService.AddListener<CarDestroyEvent>(OnCarDestroy);
        }

        public void Destroy()
        {
            model.EventService.RemoveListener<CarDestroyEvent>(OnCarDestroy);
        }
      
        private void DestroyIfShould()
        {
            // polesAlreadyDestroyed stops a later return to zero from scheduling a second delayed
            // finish.
            if (activePolesCount == 0 && !polesAlreadyDestroyed)
            {
                polesAlreadyDestroyed = true;
                // The lock key is released at the start of the delayed callback, before the
                // recheck, so the view unlocks whether or not the poles end up hit.
                view.Locker.Increase("chPole:finishAnimation");
                view.TweenService.Delay(0.75f, delegate (ITween t) {
                    view.Locker.Decrease("chPole:finishAnimation");
                    if (activePolesCount != 0)
                    {
                        return;
                    }
                    for (var i = 0; i < Poles.Count; i++)
                    {
                            model.HitField(Poles[i], 0, HitType.Common);
                    }
                    Destroy();
                    t.Dispose();
                });
            }
        }

        private void OnCarDestroy(CarDestroyEvent e)
        {
            for (var i = 0; i < e.list.Count; i++)
            {
                var poles = model.FinderModule.FindNeighbours(e.list[i].Position, IsPole);
                for (var j = 0; j < poles.Count; j++)
                {
                    HelperSet.Add(poles[j]);
                }
            }

            ProcessUnrepeated();
        }

        private void ProcessUnrepeated()
        {
            Change();
            AnimateIfShould();
            HelperSet.Clear();
            DestroyIfShould();
        }

        /// <summary>
        /// A ToRed pole becomes ToBlue and lowers the count; any other pole becomes ToRed and
        /// raises it. Example: three ToRed poles give a count of 3, flipping two gives 1, and
        /// flipping one of those back gives 2.
        /// </summary>
        private void Change()
        {
            foreach (var pole in HelperSet)
            {
                if (pole.Pole == PoleType.ToRed)
                {
                    pole.Pole = PoleType.ToBlue;
                    activePolesCount--;
                }
                else
                {
                    pole.Pole = PoleType.ToRed;
                    activePolesCount++;
                }
            }
        }

        private void AnimateIfShould()
        {
            foreach (var pole in HelperSet)
            {
                if (pole.Pole == PoleType.ToBlue)
                {
                    pole.ReplaceAnimation(AnimationHashes.ACTIVE);
                }
                else
                {
                    pole.ReplaceAnimation(AnimationHashes.INACTIVE);
                }
            }
        }

        private bool IsPole(IFieldModel fieldModel)
        {
            return fieldModel.Pole == PoleType.ToBlue || fieldModel.Pole == PoleType.ToRed;
        }

        /// <summary>
        /// Flips the given field at once through the same flip, animate and completion steps used
        /// for car-destroy events.
        /// </summary>
        public void Escape(IFieldModel potentialTarget, bool addScore)
        {
            HelperSet.Add(potentialTarget);
            ProcessUnrepeated();
        }
    }
}
