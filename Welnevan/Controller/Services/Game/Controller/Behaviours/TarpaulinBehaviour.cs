/*
 * Removes tarpaulins from covered cars next to destroyed cars. A car-destroy event clears a
 * tarpaulin when an orthogonally adjacent destroyed car shares its color, or when its value is 0.
 * The removal is scored, the car's show animation replays with its SLEEP and BLOCKED statuses, and
 * TarpaulinDestroyed is incremented. Public Remove does the same for one field, while
 * RemoveWithoutStatuses skips the animation and the count. Update detaches once no tarpaulin is
 * left.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.EventService;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Utils;
using Welnevan.Model;

namespace Welnevan.Controller.Services.Game.Controller.Behaviours
{
    public class TarpaulinBehaviour : ITarpaulinBehaviour, IBehaviour
    {
        public int TarpaulinDestroyed { get; set; }

        private readonly List<IFieldModel> Tarpaulins;

        private IBoardModel model;

        public TarpaulinBehaviour(List<IFieldModel> tarpaulins)
        {
            Tarpaulins = tarpaulins;
            TarpaulinDestroyed = 0;
        }

        public void Init(IBoardModel model, IBoardView view)
        {
            this.model = model;
            model.EventService.AddListener<CarDestroyEvent>(OnCarDestroy);
        }

        public void Update()
        {
            if (Tarpaulins.Count == 0)
            {
                model.BehaviourController.DetachBehaviour(this);
            }
        }

        public void Remove(IFieldModel fieldModel, bool addScore)
        {
            RemoveTarpaulin(fieldModel, addScore);
            ShowCarWithStatuses(fieldModel);
            Tarpaulins.Remove(fieldModel);
            TarpaulinDestroyed++;
        }

        public void RemoveWithoutStatuses(IFieldModel fieldModel, bool addScore)
        {
            RemoveTarpaulin(fieldModel, addScore);
            Tarpaulins.Remove(fieldModel);
        }

        public void Destroy()
        {
            model.EventService.RemoveListener<CarDestroyEvent>(OnCarDestroy);
        }

        private void OnCarDestroy(CarDestroyEvent e)
        {
            // Backwards iteration keeps RemoveAt from skipping the next tarpaulin. The break
            // prevents a second removal when several destroyed cars match.
            for (var i = Tarpaulins.Count - 1; i >= 0; i--)
            {
                for (var j = 0; j < e.list.Count; j++)
                {
                    if (IsNeighbour(Tarpaulins[i].Position, e.list[j].Position))
                    {
                        // Example: a tarpaulin of one color beside a destroyed car of another
                        // color stays; if its value is 0, it comes off for a car of any color.
                        if (Tarpaulins[i].Tarpaulin == e.list[j].Color || (int)Tarpaulins[i].Tarpaulin == 0)
                        {
                            RemoveTarpaulin(i, true);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Orthogonal adjacency only, so diagonal neighbours and the same cell never match.
        /// </summary>
        private bool IsNeighbour(Point tarpaulin, Point car)
        {
            if (tarpaulin.x == car.x)
            {
                return tarpaulin.y - 1 == car.y || tarpaulin.y + 1 == car.y;
            }

            return tarpaulin.y == car.y && (tarpaulin.x - 1 == car.x || tarpaulin.x + 1 == car.x);
        }

        private void RemoveTarpaulin(int index, bool addScore)
        {
            var tarpaulin = Tarpaulins[index];
            RemoveTarpaulin(tarpaulin, addScore);
            ShowCarWithStatuses(tarpaulin);
            Tarpaulins.RemoveAt(index);
            TarpaulinDestroyed++;
        }

        private void RemoveTarpaulin(IFieldModel fieldModel, bool addScore)
        {
            fieldModel.RemoveStatus(CarStateTypes.TARPAULIN);
            if (addScore)
            {
                model.ScoreController.Add(ScoreType.TARPAULIN);
            }
        }

        private void ShowCarWithStatuses(IFieldModel fieldModel)
        {
            // SHOW is set and then replaced by NONE, after which any SLEEP or BLOCKED status the
            // car still holds is shown again.
            fieldModel.ReplaceAnimation(AnimationHashes.SHOW);
            fieldModel.ReplaceAnimation(AnimationHashes.NONE);
            if (fieldModel.HasState(CarStateTypes.SLEEP))
            {
                fieldModel.ShowStatus(CarStateTypes.SLEEP);
            }

            if (fieldModel.HasState(CarStateTypes.BLOCKED))
            {
                fieldModel.ShowStatus(CarStateTypes.BLOCKED);
            }
        }
    }
}
