/*
 * Builds one objective row from the "ObjectiveElement" prefab, labelled with the objective's
 * guiText. It holds a toggle that starts off and an input field for a numeric parameter, which
 * ParameterValue reads.
 */
using Welnevan.CarEditor.Controller;
using Welnevan.CarEditor.View.Popup;
using Welnevan.View;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Welnevan.CarEditor.View.Hud.Elements {

    public class ObjectiveElement : BaseGui, Destroyable {
        public readonly InputField inputField;
        public readonly Toggle toggle;
        internal readonly int id;

        public ObjectiveElement(IEditorController controller, Objective objective) : base(controller.Services.AudioService) {
            go = controller.Services.PrefabFactoryService.Create("ObjectiveElement");
            Objective = objective;
            go.GetComponentInChildren<Text>().text = Objective.guiText;
            inputField = go.GetComponentInChildren<InputField>();
            // The Toggle is taken from the root object, while the Text and InputField are searched
            // for among the children.
            toggle = go.GetComponent<Toggle>();
            toggle.isOn = false;
        }

        /// <summary>
        /// Empty text gives 0. Other text goes to Convert.ToInt32 with no catch, so any parse
        /// exception reaches the caller.
        /// </summary>
        public int ParameterValue() {
            return inputField.text.Length > 0 ? Convert.ToInt32(inputField.text) : 0;
        }

        public GameObject GO {
            get { return go; }
        }

        public Objective Objective {
            get;
            private set;
        }
    }
}
