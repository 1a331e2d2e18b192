using System.Collections.Generic;
using System.Collections.ObjectModel;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.Game.Controller.Joker.ColorPicker
{
    /// <summary>
    /// Chooses the car the joker turns into once it stands on the board: a car that makes a match of three
    /// at the joker's place if there is one, else a car of a neighbour, else any car of the level's settings.
    /// Among equal candidates the seeded generator decides. The joker takes the car's id and colour at once
    /// (the match is found by id); its asset is returned for the splash (SplashHelper) to put on.
    /// </summary>
    public class JokerColorPicker : IJokerColorPicker
    {
        private readonly IBoardModel Model;
        private readonly PicaRandom picaRandom;
        private readonly List<Car> candidates = new List<Car>();

        private int neighbourId;

        public JokerColorPicker(IBoardModel model, int seed)
        {
            Model = model;
            picaRandom = new PicaRandom(seed);
        }

        public string Pick(IFieldModel joker)
        {
            Collection<Car> cars = Model.SettingsService.GetCars();
            int jokerId = joker.Id;

            candidates.Clear();
            for (int i = 0; i < cars.Count; i++)
            {
                // The joker's id is overwritten to test each car. It is restored before anything
                // else reads it, so a pick that takes no car leaves the joker unchanged.
                joker.Id = cars[i].Id;
                if (Model.FinderModule.IsMatchThree(joker.Position))
                {
                    candidates.Add(cars[i]);
                }
            }
            joker.Id = jokerId;

            if (candidates.Count == 0)
            {
                for (int i = 0; i < cars.Count; i++)
                {
                    // Set before FindNeighbours because IsNeighbourOfCar reads it.
                    neighbourId = cars[i].Id;
                    if (Model.FinderModule.FindNeighbours(joker.Position, IsNeighbourOfCar).Count > 0)
                    {
                        candidates.Add(cars[i]);
                    }
                }
            }

            if (candidates.Count == 0)
            {
                candidates.AddRange(cars);
            }

            // Only reached when the settings list no cars; the joker then keeps its own asset, id
            // and colour.
            if (candidates.Count == 0)
            {
                return joker.Asset;
            }

            // Exactly one number is drawn per successful pick, so picks consume the seeded
            // sequence in order.
            Car car = candidates[picaRandom.next(candidates.Count)];
            joker.Id = car.Id;
            joker.Color = car.Color;
            return car.Asset;
        }

        private bool IsNeighbourOfCar(IFieldModel field)
        {
            return field.IsTypeOf(FIELDS.Car) && field.Id == neighbourId;
        }
    }
}
