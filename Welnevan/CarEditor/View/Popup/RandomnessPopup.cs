using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;
using Welnevan.CarEditor.View.Hud.Elements;
using Welnevan.Model.Game.Board;
using Welnevan.View;

namespace Welnevan.CarEditor.View.Popup
{
    /// <summary>
    /// The board's randomness: for each car of the settings the number of them in the pool that the game draws new
    /// cars from, and the number put on the board at the start. OK takes the counts into the board (a car with 0 is
    /// left out); Cancel leaves them as they were.
    /// </summary>
    public class RandomnessPopup : EditorView, IBaseCarView
    {
        private readonly CarRandomness randomness;
        private readonly List<CountElement> inPool = new List<CountElement>();
        private readonly List<CountElement> atStart = new List<CountElement>();

        public RandomnessPopup(Controller.IEditorController controller, CarRandomness randomness) : base(controller)
        {
            this.randomness = randomness;
            go = controller.Services.PrefabFactoryService.Create("RandomnessPopup");
        }

        public GameObject GO
        {
            get { return go; }
        }

        public void Show()
        {
            foreach (var car in controller.Services.SettingsService.GetCars())
            {
                // Each car of the settings gets one element in both lists.
                inPool.Add(AddElement("Panel/InPool", car, randomness.InPool));
                atStart.Add(AddElement("Panel/AtStart", car, randomness.AtStart));
            }
            addOnClickEvent("Panel/ButtonOk", OnOk);
            addOnClickEvent("Panel/CancelButton", Destroy);
        }

        private CountElement AddElement(string path, Model.Game.Objects.Car car, Collection<CarRandom> counts)
        {
            // null when the board holds no count for this car.
            var element = new CountElement(controller, car, counts.FirstOrDefault(c => c.Type == car.Id));
            addChildToChild(path, element.GO);
            return element;
        }

        private void OnOk()
        {
            // If any count is too large, nothing is saved and the popup stays open.
            if (inPool.Concat(atStart).Any(e => e.Count() < 0))
            {
                return;
            }
            // The old collections are replaced. Cars with 0 are left out, so counts 3, 0 and 2
            // give two entries.
            randomness.InPool = Counts(inPool);
            randomness.AtStart = Counts(atStart);
            Destroy();
        }

        private static Collection<CarRandom> Counts(List<CountElement> elements)
        {
            var counts = new Collection<CarRandom>();
            foreach (var element in elements)
            {
                if (element.Count() > 0)
                {
                    counts.Add(new CarRandom(element.Car.Id, element.Count()));
                }
            }
            return counts;
        }
    }
}
