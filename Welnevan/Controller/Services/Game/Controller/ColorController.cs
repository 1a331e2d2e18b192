/*
 * Chooses which car the player gets next. Bonus cars on BonusStack always come first. Otherwise
 * ids are taken from a shuffled pool built from the randomness settings, skipping ids whose car is
 * not on the board; if the pool runs dry with no hit, a car is picked from those the board shows.
 * Get caches its choice in nextCar until Dequeue or AddBonusCar clears it, and Dequeue consumes
 * either the top bonus car or the head of the pool. Init must run before Get, since the pool and
 * the id lookup both use the collections it stores.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Model;
using Welnevan.Model.Game.Board;
using Welnevan.Model.Game.Objects;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
namespace Welnevan.Controller.Services.Game.Controller
{
    public class ColorController : IColorController
    {
        /// <summary>
        /// Reused by FindRandomCarOnMap to collect distinct car ids, and cleared at the start of
        /// each call.
        /// </summary>
        private readonly List<int> FindRandomCarOnMapHelp;
        private readonly IBoardView View;
        protected List<int> inPool = new List<int>();
        private readonly PicaRandom picaRandom;
        public readonly Dictionary<BoostType, Car> BoostToCar;

        /// <summary>
        /// List of cars used by players deciding user
        /// Do not dequeue cars manually 
        /// </summary>
        public Stack<Car> BonusStack { get; set; }

        private Collection<Car> cars;
        private Collection<CarRandom> randomnessPool;
        private Car nextCar;
        /// <summary>
        /// Set by IsOnMap just before SearchPredicate runs, because the predicate handed to
        /// FindFields receives only the field.
        /// </summary>
        private int carComparerId;
        private FieldColor carComparerColor;

        public ColorController(int seed, IBoardView view)
        {
            this.View = view;
            BonusStack = new Stack<Car>();
            picaRandom = new PicaRandom(seed);
            BoostToCar = new Dictionary<BoostType, Car>
            {
                { BoostType.CLEAN, new Car("clown/clown.prefab", BoostType.CLEAN)},
                { BoostType.REWIND, new Car("jokerRainbow/jokerRainbow.prefab", BoostType.REWIND)},
                { BoostType.POLICE, new Car("policeCar/policeCar.prefab", BoostType.POLICE)},
                { BoostType.MEGAPOLICE, new Car("policeCar/megaPoliceCar.prefab", BoostType.MEGAPOLICE)}
            };
            FindRandomCarOnMapHelp = new List<int>();
        }

        public virtual void Init(Collection<Car> settingCars, Collection<CarRandom> settingRandomPool, Collection<int> predeterminedCars)
        {
            this.cars = settingCars;
            this.randomnessPool = settingRandomPool;
            FillPool();
            // Predetermined cars go on BonusStack, so they are handed out before any pool car.
            AddPredeterminedCarsIfExist(predeterminedCars);
        }

        public Car Get()
        {
            if (BonusStack.Count > 0)
                return BonusStack.Peek();

            if (nextCar == null)
                nextCar = FindNextCar();

            return nextCar;
        }

        public void Dequeue()
        {
            nextCar = null;
            if (BonusStack.Count > 0)
            {
                BonusStack.Pop();
                return;
            }

            // Relies on the car last returned by Get being inPool[0]. FindNextCar appends its
            // fallback car to an emptied pool so this still holds.
            inPool.RemoveAt(0);
        }

        public void AddBonusCar(BoostType boostType)
        {
            nextCar = null;
            // The same Car instance from BoostToCar is pushed every time.
            BonusStack.Push(BoostToCar[boostType]);
        }

        public Car GetRandom()
        {
            // Picks a settings entry uniformly by index, not weighted by its Count.
            return GetCarById(randomnessPool[picaRandom.next(randomnessPool.Count)].Type);
        }

        public Car FindRandomCarOnMap()
        {
            List<IFieldModel> cars = View.Model.FinderModule.FindFields(ColorControllerPredicate.FilterCars);

            FindRandomCarOnMapHelp.Clear();
            for (int i = 0; i < cars.Count; i++)
            {
                if (!FindRandomCarOnMapHelp.Contains(cars[i].Id))
                    FindRandomCarOnMapHelp.Add(cars[i].Id);
            }
            List<IFieldModel> fields = this.View.Model.FinderModule.FindFields(ColorControllerPredicate.FindOther);
            for (int i = 0; i < fields.Count; i++)
            {
                Car fieldCar = null;
                // Does not stop at the first hit, so when several cars share a color the last one
                // in cars wins.
                for (int j = 0; j < this.cars.Count; j++)
                {
                    if (this.cars[j].Color == fields[i].Color)
                    {
                        fieldCar = this.cars[j];
                    }
                }
                if( fieldCar != null && Welnevan.Utils.List.NotContains( FindRandomCarOnMapHelp, fieldCar.Id ) )
                    FindRandomCarOnMapHelp.Add(fieldCar.Id);
            }

            // Nothing on the board matches any car, so fall back to a random settings entry.
            if (FindRandomCarOnMapHelp.Count == 0)
                return GetRandom();

            return GetCarById(FindRandomCarOnMapHelp[picaRandom.next(FindRandomCarOnMapHelp.Count)]);
        }

        public Car GetCarByBoost(BoostType type)
        {
            return BoostToCar[type];
        }

        protected virtual bool IsOnMap(Car car)
        {
            carComparerId = car.Id;
            carComparerColor = car.Color;
            return car.Asset.Equals("jokerRainbow/jokerRainbow.prefab") || View.Model.FinderModule.FindFields(SearchPredicate).Count > 0;
        }

        private bool SearchPredicate(IFieldModel field)
        {
            // && binds tighter than ||, so a field matches on any of four grounds. These are: a
            // car field with the same id, a staked field of the car's color, a tarpaulin of that
            // color, or any field of that color when the target reports isColorTarget.
            return field.Id == carComparerId && field.FieldType == FIELDS.Car || field.Stake > 0 && field.Color == carComparerColor ||
            field.States.Contains(CarStateTypes.TARPAULIN) && field.Tarpaulin == carComparerColor ||
            View.Model.Target.isColorTarget() && field.Color == carComparerColor;
        }

        private Car FindNextCar()
        {
            Car car = FindCarOnMapWithRandomness();
            if (car == null)
            {
                car = FindRandomCarOnMap();
                inPool.Add(car.Id);
            }

            return car;
        }

        private Car FindCarOnMapWithRandomness()
        {
            RefillPoolIfEmpty();

            // Ids whose car is absent are dropped from the pool until the next refill, not kept
            // for later.
            while (inPool.Count > 0)
            {
                Car car = GetCarById(inPool[0]);
                if (IsOnMap(car))
                    return car;

                inPool.RemoveAt(0);
            }

            return null;
        }

        private Car GetCarById(int carId)
        {
            for (var i = 0; i < cars.Count; i++)
            {
                if (cars[i].Id == carId)
                    return cars[i];
            }
            // An unknown id yields a new joker car instead of null.
            return new Car("jokerRainbow/jokerRainbow.prefab");
        }

        private void RefillPoolIfEmpty()
        {
            if (inPool.Count == 0)
                FillPool();
        }

        private void FillPool()
        {
            foreach (var carRandom in randomnessPool)
                inPool.AddRange(Enumerable.Repeat(carRandom.Type, carRandom.Count));

            // Appends to whatever inPool already holds. For settings {A:2, B:1}, an empty pool
            // becomes a shuffle of A, A, B, with the shuffle seeded by picaRandom.next(500).
            inPool = Welnevan.Utils.List.ShuffleFY(inPool, picaRandom.next(500));
        }

        private void AddPredeterminedCarsIfExist(Collection<int> predeterminedCars)
        {
            if (predeterminedCars == null)
                return;

            // Pushed from the end, so the first listed id sits on top and is handed out first.
            for (int i = predeterminedCars.Count - 1; i >= 0;i--)
                BonusStack.Push(GetCarById(predeterminedCars[i]));
        }
    }

    public static class ColorControllerPredicate
    {
        public static bool FilterCars(IFieldModel field)
        {
            return field.FieldType == FIELDS.Car && !field.Asset.Equals("jokerRainbow/jokerRainbow.prefab");
        }

        public static bool FindOther(IFieldModel obj)
        {
            return obj.Color != default(FieldColor) || obj.Tarpaulin != default(FieldColor);
        }
    }
}
