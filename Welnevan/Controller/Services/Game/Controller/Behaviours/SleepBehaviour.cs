/*
 * Wakes sleeping cars next to destroyed cars and keeps the list of sleepers. On a car-destroy
 * event, each sleeper not under a tarpaulin and orthogonally adjacent to a destroyed car loses its
 * SLEEP status. It is counted in SleepRemovedCount and scored. Callers can also add sleepers or
 * remove them directly. Update detaches the behaviour when the list is empty, but only if it was
 * built with shouldDetach set.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.EventService;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Utils;
using Welnevan.Model;

namespace Welnevan.Controller.Services.Game.Controller.Behaviours
{
    public class SleepBehaviour : ISleepBehaviour, IBehaviour
    {
        public readonly List<IFieldModel> Sleepers;

        private readonly bool ShouldDetach;

        private IBoardModel model;
        /// <summary>
        /// Counts only wakes caused by car-destroy events; the public Remove methods leave it
        /// unchanged.
        /// </summary>
        public int SleepRemovedCount { get; set; }

        public SleepBehaviour(List<IFieldModel> sleepers, bool shouldDetach)
        {
            Sleepers = sleepers;
            ShouldDetach = shouldDetach;
        }

        public void Init(IBoardModel model, IBoardView view)
        {
            this.model = model;
            model.EventService.AddListener<CarDestroyEvent>(OnCarDestroy);
        }

        public void Update()
        {
            if (Sleepers.Count == 0 && ShouldDetach)
            {
                model.BehaviourController.DetachBehaviour(this);
            }
        }

        public void Add(IFieldModel field)
        {
            Sleepers.Add(field);
        }

        public void RemoveWithAnim(IFieldModel field, bool addScores)
        {
            field.RemoveStatus(CarStateTypes.SLEEP);
            
            if (addScores)
            {
                model.ScoreController.Add(ScoreType.WAKES);   
            }

            Sleepers.Remove(field);
        }

        /// <summary>
        /// Unlike RemoveWithAnim, it leaves the car's SLEEP status untouched, only scoring and
        /// dropping the field from the list.
        /// </summary>
        public void RemoveWithoutAnim(IFieldModel field, bool addScores)
        {
            if (addScores)
            {
                model.ScoreController.Add(ScoreType.WAKES);   
            }
            
            Sleepers.Remove(field);
        }
        
        public void Destroy()
        {
            model.EventService.RemoveListener<CarDestroyEvent>(OnCarDestroy);
        }

        private void OnCarDestroy(CarDestroyEvent e)
        {
            // Iterates backwards so RemoveAt does not skip the next sleeper. Sleepers still under
            // a tarpaulin stay asleep, and the break stops one sleeper from being woken twice.
            for (var i = Sleepers.Count - 1; i >= 0; i--)
            {
                if (Sleepers[i].HasState(CarStateTypes.TARPAULIN) == false)
                {
                    for (var j = 0; j < e.list.Count; j++)
                    {
                        if (IsNeighbour(Sleepers[i].Position, e.list[j].Position))
                        {
                            RemoveSleep(i, true);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Orthogonal adjacency only: (2,2) neighbours (2,1), (2,3), (1,2) and (3,2), but not
        /// (3,3).
        /// </summary>
        private bool IsNeighbour(Point sleeper, Point car)
        {
            if (sleeper.x == car.x)
            {
                return sleeper.y - 1 == car.y || sleeper.y + 1 == car.y;
            }

            return sleeper.y == car.y && (sleeper.x - 1 == car.x || sleeper.x + 1 == car.x);
        }

        private void RemoveSleep(int index, bool addScores)
        {
            Sleepers[index].RemoveStatus(CarStateTypes.SLEEP);
            SleepRemovedCount++;
            if (addScores)
            {
                model.ScoreController.Add(ScoreType.WAKES);   
            }

            Sleepers.RemoveAt(index);
        }
    }
}
