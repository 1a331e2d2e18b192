/*
 * Wraps a "HelperStep" prefab as a removable row with a dropdown of car colors, where each
 * option's text is a car Id and its image is that car's sprite. The constructor fills the options
 * from SettingsService and selects the one matching the given color, and Color reads the selection
 * back as an int. The delete button reports the element to its owner through onDestroyed, then
 * destroys it.
 */
using System;
using System.Collections.Generic;
using Welnevan.CarEditor.Controller;
using Welnevan.Model.Game.Objects;
using Welnevan.View;
using UnityEngine;
using UnityEngine.UI;

namespace Welnevan.CarEditor.View.Hud.Elements {
    public class TutorialColorElement : BaseGui, Destroyable {
        public GameObject GO => go;
        /// <summary>
        /// Parses the selected option's text, which CreateColorOptions sets to a car Id, so the
        /// value is the Id given at construction.
        /// </summary>
        public int Color => int.Parse(Dropdown.options[Dropdown.value].text);

        private readonly IEditorController Controller;
        private readonly Dropdown Dropdown;
        private readonly Action<TutorialColorElement> OnDestroyed;

        public TutorialColorElement( IEditorController controller, int color, Action<TutorialColorElement> onDestroyed ) :
                base( controller.Services.AudioService ) {
            Controller = controller;
            OnDestroyed = onDestroyed;
            go = controller.Services.PrefabFactoryService.Create("HelperStep");

            Dropdown = getChild("Dropdown").GetComponent<Dropdown>();
            Dropdown.ClearOptions();
            Dropdown.AddOptions(CreateColorOptions());
            // If no car has the requested Id, FindIndex returns -1 and Math.Max falls back to the
            // first option.
            var index = Dropdown.options.FindIndex( option => option.text == color.ToString() );
            Dropdown.value = Math.Max(0, index);

            getChild("DestroyButton").GetComponent<Button>().onClick.AddListener( OnDestroyClick );
        }

        private void OnDestroyClick() {
            // The owner is told first, while the element still exists, so it can drop it from its
            // list before Destroy runs.
            OnDestroyed( this );
            Destroy();
        }

        private List<Dropdown.OptionData> CreateColorOptions() {
            var options = new List<Dropdown.OptionData>();
            foreach ( var car in Controller.Services.SettingsService.GetCars() ) {
                options.Add( new Dropdown.OptionData( car.Id.ToString(),
                        Controller.Services.SpriteFactoryService.GetDynamic( car.Asset.Replace(".prefab", "") ) ) );
            }
            return options;
        }
    }
}
