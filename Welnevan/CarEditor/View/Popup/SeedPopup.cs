/*
 * Collects the settings for a test game: board seed, car seed, boost points and a comma-separated
 * boost pool. Each value can be typed or pasted through a WebGL prompt. Show must be called to
 * wire the buttons. Play writes the values into GameService.Seeds and the static LevelEditorView
 * fields, then calls the callback given at construction. Cancel only destroys the popup.
 */
using Welnevan.CarEditor.Controller;
using Welnevan.Controller.Services;
using Welnevan.View;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Welnevan.CarEditor.View.Popup {
    public class SeedPopup : EditorView {
        private readonly Action OnPlayClicked;
        /// <summary>
        /// Used for SeedChanged and WebGlExtension when pasting.
        /// </summary>
        private readonly IEditorController Controller;

        public SeedPopup(IEditorController controller, Action onPlayClicked): base(controller) {
            Controller = controller;
            go = controller.Services.PrefabFactoryService.Create("SeedPopup");
            OnPlayClicked = onPlayClicked;
        }

        public void Show() {
            AddListeners();
        }

        private void AddListeners() {
            addOnClickEvent("Panel/PlayButton", OnPlayButtonClicked);
            addOnClickEvent("Panel/CancelButton", OnCancelClicked);
            addOnClickEvent("Panel/PasteFirstSeedButton", () => PasteString("Panel/FirstSeedInput", "Podaj seed planszy:"));
            addOnClickEvent("Panel/PasteSecondSeedButton", () => PasteString("Panel/SecondSeedInput", "Podaj seed autek:"));
            addOnClickEvent("Panel/PasteBoostPointsButton", () => PasteString("Panel/BoostPointsInput", "Podaj boost points:"));
            addOnClickEvent("Panel/PasteBoostPoolButton", () => PasteString("Panel/BoostPoolInput", "Podaj boost pool:"));
        }

        private void OnPlayButtonClicked() {
            // Play does nothing while the board seed is empty, so GetBoardSeed's time-based
            // fallback is not reached from here.
            if (getChild("Panel/FirstSeedInput").GetComponent<InputField>().text.Length == 0) {
                return;
            }
            controller.Services.GameService.Seeds.Board = GetBoardSeed();
            // An empty or unparsable car seed falls back to the current millisecond (0–999).
            controller.Services.GameService.Seeds.Car = GetIntValue("Panel/SecondSeedInput", DateTime.Now.Millisecond, "Zła wartość w polu samochody");
            // An empty or bad value keeps the current boost points.
            LevelEditorView.BoostPoints = GetIntValue("Panel/BoostPointsInput", LevelEditorView.BoostPoints, "Zła wartość w polu boost points");
            LevelEditorView.BoostPool = GetBoostPool(LevelEditorView.BoostPool);
            OnPlayClicked();
        }

        private string GetBoardSeed() {
            var value = getChild("Panel/FirstSeedInput").GetComponent<InputField>().text;
            return (value.Length == 0) ? DateTime.Now.Millisecond.ToString() : value;
        }

        private int GetIntValue(string path, int defaultValue, string errorInfoText) {
            var value = getChild(path).GetComponent<InputField>().text;
            return ParseInt(value, defaultValue, errorInfoText);
        }

        private List<int> GetBoostPool(List<int> defaultValue) {
            var list = getChild("Panel/BoostPoolInput").GetComponent<InputField>().text.Split(',');
            // The pool is replaced only if the text splits into exactly as many parts as the
            // current pool has. Each part that fails to parse becomes 1. With a pool of 3, "2,x,5"
            // gives [2, 1, 5], while "2,5" keeps the old pool. With a pool of 1, empty text gives
            // [1].
            return list.Length == defaultValue.Count ? new List<string>(list).ConvertAll(value => ParseInt(value, 1, "Zły format boost pool")) : defaultValue;
        }

        /// <summary>
        /// Empty text or any parse failure returns defaultValue without reporting it.
        /// </summary>
        private int ParseInt(string text, int defaultValue, string errorInfoText) {
            if (text.Length == 0) {
                return defaultValue;
            }
            try {
                return Convert.ToInt32(text);
            } catch { }
            return defaultValue;
        }

        private void OnCancelClicked() {
            Destroy();
        }

        private void PasteString(string path, string infoText) {
            // Only one paste target is pending at a time. The closure remembers the field path,
            // and a later paste click replaces it, so the next value delivered through SeedChanged
            // lands in the field clicked last.
            Controller.SeedChanged = v => OnValuePasted(path, v);
            Controller.WebGlExtension.ShowAskForSeedPrompt(infoText, "OnValuePasted");
        }

        /// <summary>
        /// Overwrites the text of the input field at the given path with the delivered value.
        /// </summary>
        public void OnValuePasted(string path, string value) {
            getChild(path).GetComponent<InputField>().text = value;
        }

        public GameObject GO {
            get { return go; }
        }
    }
}
