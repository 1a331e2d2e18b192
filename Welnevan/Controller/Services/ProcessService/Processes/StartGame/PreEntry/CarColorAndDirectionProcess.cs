/*
 * Assigns a car and a facing direction to every field flagged for random color or random
 * direction, reading both from the integer list that StringExtension.ConvertStringToDigits makes
 * from the seed string. Fields are visited in the order the finder returns them, and each one uses
 * two consecutive values: the car id first, then the direction id.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.PreEntry
{
    public class CarColorAndDirectionProcess : IProcess
    {
        private readonly IBoardModel Model;
        private readonly Collection<Car> Cars;
        private readonly string Seed;
        private bool completed;

        public CarColorAndDirectionProcess(IBoardModel model, string seed)
        {
            Cars = model.SettingsService.GetCars();
            Model = model;
            Seed = seed;
        }

        public bool IsComplete()
        {
            return completed;
        }

        public void Process()
        {
            List<int> digits = StringExtension.ConvertStringToDigits(Seed);

            int i = 0;
            // A field with either flag gets both its direction and its car replaced, not just the
            // flagged one.
            List<IFieldModel> finder = Model.FinderModule.FindFields(field => field.HasState(CarStateTypes.RANDOM_COLOR) || field.HasState(CarStateTypes.RANDOM_DIRECTION));
            for (int j = 0; j < finder.Count; j++)
            {
                IFieldModel fieldModel = finder[j];
                
                // Example: the values 3,1,5,2 over two fields give the first field car id 3 and
                // direction 1, and the second field car id 5 and direction 2.
                int colorId = digits[i++];
                Car car = GetCarById(colorId);

                int directionId = digits[i++];
                fieldModel.ReplaceDirection(directionId);
                
                fieldModel.Id = car.Id;
                fieldModel.Color = car.Color;
                fieldModel.ReplaceAsset(car.Asset);
            }

            completed = true;
        }
        
        /// <summary>
        /// Linq First throws InvalidOperationException when no car in settings has the id.
        /// </summary>
        private Car GetCarById(int carId)
        {
            return Cars.First(car => car.Id == carId);
        }
    }
}
