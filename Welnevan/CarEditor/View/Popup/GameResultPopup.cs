/*
 * Fills an end-of-game popup from the "EditorGameResultPopup" prefab, all at construction. It
 * reads the game model for the win or lose result, the total score, the score summed per group of
 * ScoreTypes and the moves left. It also shows the board and car seeds in input fields.
 * SetCallbacks wires the exit and replay buttons, and Show adds nothing.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Model;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Welnevan.CarEditor.View.Popup {

    public class GameResultPopup : EditorView {

        public GameResultPopup(CarEditor.Controller.IEditorController controller) : base(controller) {
            go = controller.Services.PrefabFactoryService.Create("EditorGameResultPopup");
            Init();
        }

        public void SetCallbacks(Action onExitClick, Action onReplayClick) {
            // The callback runs before Destroy, so the popup still exists while the callback runs.
            // Calling SetCallbacks again adds more listeners alongside these ones.
            getChild("Panel/ExitButton").GetComponent<Button>().onClick.AddListener(() => { onExitClick(); Destroy(); });
            getChild("Panel/ReplayButton").GetComponent<Button>().onClick.AddListener(() => { onReplayClick(); Destroy(); });
        }

        public void Show() {

        }

        private void Init() {
            IBoardModel model = controller.Services.GameService.Model;
            Dictionary<ScoreType, int> gainedScore = model.ScoreController.TypesToScore;
            // The text depends only on whether the target controller reports completion.
            getChild("Panel/ResultText").GetComponent<Text>().text = model.TargetController.IsComplete() ? "WYGRANA" : "PRZEGRANA";
            getChild("Panel/TotalPoints/Text").GetComponent<Text>().text = model.ScoreController.Score.ToString();
            // Each row sums the score of its own ScoreTypes through GetScoreByTypes.
            getChild("Panel/MatchPoints/Text").GetComponent<Text>().text = GetScoreByTypes(gainedScore, new[] { ScoreType.CAR });
            getChild("Panel/RulesPoints/Text").GetComponent<Text>().text = GetScoreByTypes(gainedScore, new[] { ScoreType.WAKES, ScoreType.BLOCKER });
            getChild("Panel/TargetPoints/Text").GetComponent<Text>().text = GetScoreByTypes(gainedScore, new[] { ScoreType.AMBULANCE, ScoreType.TRAIN, ScoreType.SNOW, ScoreType.SMOG, ScoreType.GRASS, ScoreType.BIN, ScoreType.TIRE, ScoreType.BALLOON, ScoreType.WRECK });
            getChild("Panel/EmptyFieldsPoints/Text").GetComponent<Text>().text = GetScoreByTypes(gainedScore, new[] { ScoreType.RUN_CAR });
            getChild("Panel/MovesLeft/Text").GetComponent<Text>().text = model.MovesLeftController.Count.ToString();
            // A null board seed is shown as an empty field.
            getChild("Panel/BoardInputField").GetComponent<InputField>().text = controller.Services.GameService.Seeds.Board ?? "";
            // Adding "" turns the car seed into its string form.
            getChild("Panel/CarInputField").GetComponent<InputField>().text = controller.Services.GameService.Seeds.Car + "";
        }

        /// <summary>
        /// Types missing from the dictionary add nothing. With {WAKES: 50} and types WAKES and
        /// BLOCKER the result is "50"; with none of them present it is "0".
        /// </summary>
        private string GetScoreByTypes(Dictionary<ScoreType, int> gainedScore, ScoreType[] types) {
            int result = 0;
            for (int i = 0; i < types.Length; i++) {
                if (gainedScore.ContainsKey(types[i])) {
                    result += gainedScore[types[i]];
                }
            }
            return result.ToString();
        }

        public GameObject GO {
            get { return go; }
        }
    }
}
