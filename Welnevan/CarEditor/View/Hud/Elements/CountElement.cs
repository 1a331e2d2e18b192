/*
 * Builds one car-count row from the "CarCountElement" prefab, showing the car's sprite, an input
 * field with a count and minus/plus buttons. The starting count comes from the given CarRandom, or
 * "0" without one. Both buttons read the current value through Count() and write the new value
 * back into the field, so the field text is the only place the count is kept.
 */
using Welnevan.CarEditor.Controller;
using Welnevan.Controller.Services.PrefabFactoryService;
using Welnevan.Controller.Services.SpriteFactoryService;
using Welnevan.Model.Game.Board;
using Welnevan.Model.Game.Objects;
using Welnevan.View;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Welnevan.CarEditor.View.Hud.Elements {

    public class CountElement : BaseGui, Destroyable, ICountElement {
        private readonly IPrefabFactoryService PrefabFactory;
        private readonly ISpriteFactoryService SpriteFactory;
        private readonly InputField InputField;

        public CountElement(IEditorController controller, Car car, CarRandom carRandom) : base(controller.Services.AudioService) {
            PrefabFactory = controller.Services.PrefabFactoryService;
            SpriteFactory = controller.Services.SpriteFactoryService;
            // Car must be set before SetData, because SetCarImage reads Car.Asset.
            Car = car;
            go = PrefabFactory.Create("CarCountElement");
            // SetData writes into this field, so it has to be found before SetData runs.
            InputField = go.GetComponentInChildren<InputField>();
            SetData(carRandom);
        }

        /// <summary>
        /// Empty text gives 0. A number outside the int range is logged and gives -1. For example,
        /// "99999999999" returns -1.
        /// </summary>
        public int Count() {
            try {
                return InputField.text.Length > 0 ? Convert.ToInt32(InputField.text) : 0;
            }
            catch (OverflowException e) { 
                Debug.Log("Catched exception: " + e.ToString());
                return -1;
            }
        }

        private void SetData(CarRandom carRandom) {
            InputField.text = carRandom != null ? carRandom.Count.ToString() : "0";
            SetCarImage();
            // Mathf.Max keeps the field at 0 or above. "0" stays "0", and after an overflow
            // Count() is -1, so this writes max(0, -2) = 0.
            addOnClickEvent("MinusButton", () => InputField.text = Mathf.Max(0, Count() - 1).ToString());
            addOnClickEvent("PlusButton", () => InputField.text = (Count() + 1).ToString());
        }

        private void SetCarImage() {
            // The sprite key is the asset path with every ".prefab" removed, so "X.prefab" looks
            // up "X".
            getChild("Image").GetComponent<Image>().sprite = SpriteFactory.GetDynamic(Car.Asset.Replace(".prefab", ""));
        }

        public GameObject GO {
            get { return go; }
        }

        public Car Car { get; private set; }
    }
}
