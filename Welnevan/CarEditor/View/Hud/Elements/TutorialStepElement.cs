/*
 * Wraps the same "HelperStep" prefab as a removable row whose dropdown lists helper step positions
 * as "x_y" strings. The constructor turns the given point into that form to preselect it, and
 * Position parses the selected text back into a Point. The delete button notifies the owner
 * through onDestroyed, then destroys the element.
 */
using System;
using System.Collections.Generic;
using Welnevan.CarEditor.Controller;
using Welnevan.Controller.Utils;
using Welnevan.View;
using UnityEngine;
using UnityEngine.UI;

namespace Welnevan.CarEditor.View.Hud.Elements {
    public class TutorialStepElement : BaseGui, Destroyable {
        public GameObject GO => go;
        public Point Position {
            get {
                // Splits the text at '_', so "3_5" gives Point(3, 5); text without a second part
                // or with non-numeric parts makes the parse throw.
                string[] split = Dropdown.options[Dropdown.value].text.Split('_');
                return new Point( int.Parse(split[0]), int.Parse(split[1]) );
            }
        }

        private readonly List<string> HelperSteps;
        private readonly Dropdown Dropdown;
        private readonly Action<TutorialStepElement> OnDestroyed;

        public TutorialStepElement( IEditorController controller, List<string> helperSteps, Point position, 
                Action<TutorialStepElement> onDestroyed ):
                base( controller.Services.AudioService ) {
            HelperSteps = helperSteps;
            OnDestroyed = onDestroyed;
            // Must match the option format so FindIndex can find it; with no match, Math.Max
            // selects the first option.
            var positionString = string.Format( "{0}_{1}", position.x, position.y );
            go = controller.Services.PrefabFactoryService.Create("HelperStep");

            Dropdown = getChild("Dropdown").GetComponent<Dropdown>();
            Dropdown.ClearOptions();
            Dropdown.AddOptions(CreateStepsOptions());
            var index = Dropdown.options.FindIndex( option => option.text == positionString );
            Dropdown.value = Math.Max(0, index);

            getChild("DestroyButton").GetComponent<Button>().onClick.AddListener( OnDestroyClick );
        }

        private void OnDestroyClick() {
            OnDestroyed( this );
            Destroy();
        }

        /// <summary>
        /// Options are built once from HelperSteps in the constructor, so later changes to that
        /// list do not reach the dropdown.
        /// </summary>
        private List<Dropdown.OptionData> CreateStepsOptions() {
            var options = new List<Dropdown.OptionData>();
            foreach ( var helperStep in HelperSteps ) {
                options.Add(new Dropdown.OptionData( helperStep ));
            }
            return options;
        }
    }
}
