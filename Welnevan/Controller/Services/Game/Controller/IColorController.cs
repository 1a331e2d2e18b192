/*
 * Declares a car supply seeded by Init from cars, a randomness pool and predetermined int colors.
 * It offers several ways to get a Car, plus a settable Stack of bonus cars that AddBonusCar fills
 * by boost type.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Welnevan.Model;
using Welnevan.Model.Game.Board;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.Game.Controller
{
    public interface IColorController
    {
        Stack<Car> BonusStack { get; set; }
        void Init(Collection<Car> cars, Collection<CarRandom> randomnessPool, Collection<int> predeterminedColors);
        void Dequeue();
        Car Get();
        Car GetRandom();
        Car FindRandomCarOnMap();
        Car GetCarByBoost(BoostType type);
        void AddBonusCar(BoostType boostType);
    }
}
