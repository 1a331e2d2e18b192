/*
 * Picks a car for every field flagged for random color, using a generator seeded from the given
 * integer. Each field first tries the start pool, a counted list of car types that is consumed as
 * cars are placed. It then tries the regular pool, whose types are not used up, and finally every
 * car from settings in order. In each list the first car type that does not complete a match of
 * three at the field's position is kept.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using Welnevan.Model.Game.Board;
using Welnevan.Model.Game.Objects;
using Welnevan.Utils;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.PreEntry
{
    [LogAttributes("RandomizeColorProcess")]
    public class RandomizeColorProcess : IProcess
    {
        private readonly PicaRandom PicaRandom;
        private readonly IBoardModel Model;
        private readonly Collection<Car> Cars;
        private List<CarRandom> RegularPool = new List<CarRandom>();
        /// <summary>
        /// Holds copies of the level's at-start entries, so decrementing counts here leaves the
        /// level data untouched; RegularPool instead holds the level's own entries.
        /// </summary>
        private List<CarRandom> StartPool = new List<CarRandom>();
        private bool completed;

        public RandomizeColorProcess(IBoardModel model, int seed)
        {
            Model = model;
            Cars = model.SettingsService.GetCars();
            PicaRandom = new PicaRandom(seed);
            CreateRegularPool(model.Data.Randomness.InPool);
            CreateStartPool(model.Data.Randomness.AtStart);
        }

        public bool IsComplete()
        {
            return completed;
        }

        public void Process()
        {
            foreach (IFieldModel fieldModel in Model.FinderModule.FindFields(field => field.HasState(CarStateTypes.RANDOM_COLOR)))
            {
                ReplaceAsset(fieldModel);
            }

            completed = true;
        }

        private void CreateStartPool(Collection<CarRandom> atStart)
        {
            foreach (CarRandom carRandom in atStart)
            {
                StartPool.Add(new CarRandom(carRandom.Type, carRandom.Count));
            }
        }

        private void CreateRegularPool(Collection<CarRandom> pool)
        {
            foreach (CarRandom carRandom in pool)
            {
                RegularPool.Add(carRandom);
            }
        }

        private void ReplaceAsset(IFieldModel fieldModel)
        {
            // The start pool is reshuffled for every field, and the regular pool only when the
            // start pool gives nothing. Each draw from the generator therefore depends on the
            // field count and on which branch ran, and reordering these calls changes the result
            // for a given seed.
            ShuffleStartPool();
            // The returned value is the one-based position of the chosen entry, or -1;
            // RemoveFromPool subtracts one to reach the entry.
            int indexBeforeIncrementation = TryToFindAndSetAssetFromStartPool(fieldModel);

            if (indexBeforeIncrementation == -1)
            {
                ShuffleRegularPool();

                if (TryToSetAssetFromRegularPool(fieldModel) == -1)
                {
                    FindAndSetAssetFromCars(fieldModel);
                }
                return;
            }
            
            RemoveFromPool(indexBeforeIncrementation);
        }

        private int TryToSetAssetFromRegularPool(IFieldModel fieldModel)
        {
            int i = 0;
            do
            {
                if (i == RegularPool.Count)
                {
                    return -1;
                }
                SetupField(fieldModel, GetCarById(RegularPool[i].Type));
                i++;
            } while (Model.FinderModule.IsMatchThree(fieldModel.Position));

            return i;
        }

        private void FindAndSetAssetFromCars(IFieldModel fieldModel)
        {
            int i = 0;
            do
            {
                SetupField(fieldModel, Cars[i]);
                i++;
            } while (Model.FinderModule.IsMatchThree(fieldModel.Position));
        }

        /// <summary>
        /// Each candidate is written to the field before the match check. When every entry has been
        /// tried and still forms a match, -1 is returned and the last candidate, if any, stays on
        /// the field until the next stage overwrites it.
        /// </summary>
        private int TryToFindAndSetAssetFromStartPool(IFieldModel fieldModel)
        {
            int i = 0;
            do
            {
                if (i == StartPool.Count)
                {
                    return -1;
                }
                SetupField(fieldModel, GetCarById(StartPool[i].Type));
                i++;
            } while (Model.FinderModule.IsMatchThree(fieldModel.Position));

            return i;
        }

        private static void SetupField(IFieldModel fieldModel, Car car)
        {
            fieldModel.Id = car.Id;
            fieldModel.Color = car.Color;
            fieldModel.ReplaceAsset(car.Asset);
        }

        private void ShuffleStartPool()
        {
            StartPool = List.ShuffleFY(StartPool, PicaRandom.next(500));
        }
        
        private void ShuffleRegularPool()
        {
            RegularPool = List.ShuffleFY(RegularPool, PicaRandom.next(500));
        }

        /// <summary>
        /// Example: the start pool holds red x2 and blue x1. Red makes a match and blue does not,
        /// so the index is 2, blue drops to 0 and is removed.
        /// </summary>
        private void RemoveFromPool(int index)
        {
            StartPool[index - 1].Count -= 1;

            if (StartPool[index - 1].Count == 0)
            {
                StartPool.RemoveAt(index - 1);
            }
        }

        private Car GetCarById(int carId)
        {
            return Cars.First(car => car.Id == carId);
        }
    }
}
