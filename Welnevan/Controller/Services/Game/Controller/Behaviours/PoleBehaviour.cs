/*
 * Turns Red poles next to destroyed cars Blue for good, and hits all poles once none remains Red.
 * Each car-destroy event gathers adjacent Red poles into HelperSet. ProcessUnrepeated then changes
 * them, plays the active animation, clears the set and checks for completion. activePolesCount
 * starts at the number of poles and drops by one per change. At zero the view is locked; after a
 * 0.75 delay every pole is hit, the listener removed and the lock released.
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
    public class PoleBehaviour : IPoleBehaviour, IBehaviour
    {
        public readonly List<IFieldModel> Poles;

        /// <summary>
        /// Because it is a set, a Red pole next to two destroyed cars in one event is changed once.
        /// Example: with 4 poles, a single pole touched by two cars leaves the count at 3, not 2.
        /// </summary>
        public readonly HashSet<IFieldModel> HelperSet = new HashSet<IFieldModel>();

        private IBoardModel model;

        private IBoardView view;

        private int activePolesCount;

        private bool polesAlreadyDestroyed;

        public PoleBehaviour(List<IFieldModel> poles)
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
            // The flag limits the delayed finish to one scheduling even if the count is checked
            // again at zero.
            if (activePolesCount == 0 && !polesAlreadyDestroyed)
            {
                polesAlreadyDestroyed = true;
                view.Locker.Increase("pole:finishAnimation");
                view.TweenService.Delay(0.75f, delegate(ITween t)
                {
                    for (var i = 0; i < Poles.Count; i++)
                    {
                        model.HitField(Poles[i], 0, HitType.Common);
                    }
                    Destroy();
                    t.Dispose();
                    view.Locker.Decrease("pole:finishAnimation");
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
                    // Filtering to Red keeps an already Blue neighbour from lowering the count a
                    // second time.
                    if (poles[j].Pole == PoleType.Red)
                    {
                        HelperSet.Add(poles[j]);
                    }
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

        private void Change()
        {
            foreach (var pole in HelperSet)
            {
                pole.Pole = PoleType.Blue;
                activePolesCount--;
            }
        }

        private void AnimateIfShould()
        {
            foreach (var pole in HelperSet)
            {
                pole.ReplaceAnimation(AnimationHashes.ACTIVE);
            }
        }

        private bool IsPole(IFieldModel fieldModel)
        {
            return fieldModel.Pole == PoleType.Blue || fieldModel.Pole == PoleType.Red;
        }

        public void Escape(IFieldModel potentialTarget, bool addScore)
        {
            // Sends the target through the same change, animate and completion steps as a
            // car-destroy event.
            HelperSet.Add(potentialTarget);
            ProcessUnrepeated();
        }
    }

}
