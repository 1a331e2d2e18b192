/*
 * Edits a board's tutorial: its type, an ordered list of helper-step positions taken from the
 * board's arrow fields, and a list of predefined color ints. All edits go to a copy of
 * BoardData.Tutorial. Step and color elements are kept in Steps and Colors, and their removal
 * callbacks take them out of those lists. Save rebuilds the copy's lists from the remaining
 * elements and assigns the copy to BoardData, so Cancel leaves the board as it was. A board
 * without arrow fields gets only the Cancel button.
 */
using Welnevan.CarEditor.View.Hud.Elements;
using Welnevan.Controller.Utils;
using Welnevan.Model.Game.Board;
using Welnevan.Model.Tutorial;
using Welnevan.View;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using BoardTutorial = Welnevan.Model.Game.Board.BoardTutorial;

namespace Welnevan.CarEditor.View.Popup {

    public class TutorialEditorPopup : EditorView {

        private readonly BoardData BoardData;
        private readonly BoardTutorial Tutorial;
        private readonly List<TutorialStepElement> Steps = new List<TutorialStepElement>();
        private readonly List<TutorialColorElement> Colors = new List<TutorialColorElement>();
        /// <summary>
        /// Positions of fields with Arrow &gt; 0, sorted as strings, so "10_2" comes before "2_3".
        /// </summary>
        private readonly List<string> PossibleHelperSteps;

        public TutorialEditorPopup(CarEditor.Controller.IEditorController controller, BoardData boardData) : base(controller) {
            BoardData = boardData;
            PossibleHelperSteps = BoardData.fields.FindAll(field => field.Arrow > 0).Select(field => field.Position).OrderBy(name => name).ToList();
            // Editing a clone keeps BoardData unchanged until Save.
            Tutorial = CloneTutorial(BoardData.Tutorial);
            go = controller.Services.PrefabFactoryService.Create("TutorialEditorPopup");
        }

        public void Show() {
            addOnClickEvent("Panel/CancelButton", Destroy);
            // AddStep reads PossibleHelperSteps[0], so saving and adding are wired only when that
            // list has an entry.
            if (PossibleHelperSteps.Count > 0) {
                addOnClickEvent("Panel/SaveButton", SaveAndDestroy);
                addOnClickEvent("Panel/AddStep", AddStep);
                addOnClickEvent("Panel/AddColor", AddColor);
                FillTypesDropdown();
                FillSteps();
                FillColors();
            }
        }

        private void FillTypesDropdown() {
            var dropdown = getChild("Panel/Dropdown").GetComponent<Dropdown>();
            dropdown.ClearOptions();
            dropdown.AddOptions(CreateTypeOptions());
            // Selects the option matching the current type. FindIndex gives -1 if no option
            // matches.
            dropdown.value = dropdown.options.FindIndex(option => option.text == Tutorial.Type.ToString());
            // The options are the enum names, so parsing the chosen text (ignoring case) gives
            // back that enum value.
            dropdown.onValueChanged.AddListener(index => Tutorial.Type = (TutorialType) Enum.Parse(typeof(TutorialType), dropdown.options[index].text, true));
        }

        private void FillSteps() {
            for (int i = 0; i < Tutorial.HelperSteps.Count; i++) {
                var step = new TutorialStepElement(controller, PossibleHelperSteps, Tutorial.HelperSteps[i], OnStepRemoved);
                Steps.Add(step);
                addChildToChild("Panel/StepsPanel", step.GO);
            }
        }

        private void FillColors() {
            for (int i = 0; i < Tutorial.PredefinedColors.Count; i++) {
                var color = new TutorialColorElement(controller, Tutorial.PredefinedColors[i], OnColorRemoved);
                Colors.Add(color);
                addChildToChild("Panel/ColorsPanel", color.GO);
            }
        }

        /// <summary>
        /// Keeps Steps matching the elements that are still shown, so Save skips removed steps.
        /// </summary>
        private void OnStepRemoved(TutorialStepElement obj) {
            Steps.Remove(obj);
        }

        private void OnColorRemoved(TutorialColorElement obj) {
            Colors.Remove(obj);
        }

        private void SaveAndDestroy() {
            Save();
            Destroy();
        }

        private void AddColor() {
            // A new color element starts at 0.
            TutorialColorElement color = new TutorialColorElement(controller, 0, OnColorRemoved);
            Colors.Add(color);
            addChildToChild("Panel/ColorsPanel", color.GO);
        }

        private void AddStep() {
            var firstName = PossibleHelperSteps[0].Split('_');
            // A position name is split on '_' into two ints, so "3_5" becomes Point(3, 5). A new
            // step starts at the first possible position.
            var step = new TutorialStepElement(controller, PossibleHelperSteps, new Point(int.Parse(firstName[0]), int.Parse(firstName[1])), OnStepRemoved);
            Steps.Add(step);
            addChildToChild("Panel/StepsPanel", step.GO);
        }

        private void Save() {
            // Both lists are cleared and refilled in element order, so the saved order is the
            // order in which elements were created, minus those removed.
            Tutorial.HelperSteps.Clear();
            for (var i = 0; i < Steps.Count; i++) {
                Tutorial.HelperSteps.Add(Steps[i].Position);
            }
            Tutorial.PredefinedColors.Clear();
            for (var i = 0; i < Colors.Count; i++) {
                Tutorial.PredefinedColors.Add(Colors[i].Color);
            }
            // The clone is written back to the board only here.
            BoardData.Tutorial = Tutorial;
        }

        private List<Dropdown.OptionData> CreateTypeOptions() {
            List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();
            foreach(TutorialType type in Enum.GetValues(typeof(TutorialType))) {
                options.Add(new Dropdown.OptionData(type.ToString()));
            }
            return options;
        }

        private BoardTutorial CloneTutorial(BoardTutorial tutorial) {
            // A missing tutorial or list becomes the DEFAULT type or an empty list. The lists are
            // copied into new collections, so edits do not reach the original lists.
            return new BoardTutorial {
                Type = tutorial != null ? tutorial.Type : TutorialType.DEFAULT,
                HelperSteps = tutorial != null && tutorial.HelperSteps != null ? new List<Point>(tutorial.HelperSteps) : new List<Point>(),
                PredefinedColors = tutorial != null && tutorial.PredefinedColors != null ? new Collection<int>(tutorial.PredefinedColors) : new Collection<int>()
            };
        }

        public GameObject GO {
            get { return go; }
        }
    }
}
