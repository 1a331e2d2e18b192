/*
 * Clears barrier fields that border a destroyed car. Init subscribes to car-destroy events. On
 * each event, every tracked barrier is checked against the destroyed cars' positions. On an
 * orthogonal match, the chain of barrier tiles running in that field's direction is dismantled and
 * the barrier is dropped from the list. Update detaches the behaviour once the list is empty, and
 * Destroy removes the listener, so Init must run before either.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.EventService;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Services.Game.View.Hit;
using Welnevan.Controller.Utils;
using Welnevan.Model;

namespace Welnevan.Controller.Services.Game.Controller.Behaviours
{
    public class BarrierBehaviour : IBehaviour
    {
        private readonly List<IFieldModel> Barriers;

        private IBoardModel model;

        private IBoardView view;

        public BarrierBehaviour(List<IFieldModel> barriers)
        {
            Barriers = barriers;
        }

        public void Init(IBoardModel model, IBoardView view)
        {
            this.model = model;
            this.view = view;
            model.EventService.AddListener<CarDestroyEvent>(OnCarDestroy);
        }

        public void Update()
        {
            if (Barriers.Count == 0)
            {
                model.BehaviourController.DetachBehaviour(this);
            }
        }

        public void Destroy()
        {
            model.EventService.RemoveListener<CarDestroyEvent>(OnCarDestroy);
        }

        private void OnCarDestroy(CarDestroyEvent e)
        {
            // Walks the list backwards so RemoveAt inside RemoveBarrier does not shift barriers
            // not yet visited. The inner break keeps one barrier from being processed again when
            // several destroyed cars touch it.
            for (var i = Barriers.Count - 1; i >= 0; i--)
            {
                for (var j = 0; j < e.list.Count; j++)
                {
                    if (IsNeighbour(Barriers[i].Position, e.list[j].Position))
                    {
                        RemoveBarrier(i);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// True only for orthogonal adjacency: barrier (3,4) matches cars at (3,3), (3,5), (2,4) or
        /// (4,4), never the diagonal (4,5) or the same cell.
        /// </summary>
        private bool IsNeighbour(Point barrier, Point car)
        {
            if (barrier.x == car.x)
            {
                return barrier.y - 1 == car.y || barrier.y + 1 == car.y;
            }

            return barrier.y == car.y && (barrier.x - 1 == car.x || barrier.x + 1 == car.x);
        }

        private void RemoveBarrier(int index)
        {
            var field = Barriers[index];
            var from = model.GetTile(field.Position.x, field.Position.y);
            var tileModel = model.FinderModule.Helper.GetBarrierByDirection(from, (Direction) field.Direction);
            // When no barrier tile lies in the field's direction, nothing changes and the field
            // stays listed, so a later destroyed neighbour tries again.
            if (tileModel != null)
            {
                from.Model.Hit(0, HitType.Common);
                var barrier = from.Barrier;
                from.Barrier = BarriersUtils.NoStages;
                // Clears at most as many tiles as the origin's former barrier value. With a value
                // of 3 it zeroes and destroys up to three successive tiles along the direction,
                // stopping early once the lookup returns null.
                for (; tileModel != null && barrier > 0; barrier--)
                {
                    tileModel.Barrier = 0;
                    model.DestroyField(tileModel.Model);
                    tileModel = model.FinderModule.Helper.GetBarrierByDirection(tileModel, (Direction) field.Direction);
                }

                Barriers.RemoveAt(index);
            }
        }
    }
}
