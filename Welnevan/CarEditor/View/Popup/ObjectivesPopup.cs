/*
 * Show builds one toggle-and-input element for each target in the settings. It remembers each
 * element's target id and fills the moves input from the board. Nothing is written to BoardData
 * before OK, so Cancel only needs to destroy the popup. Show must run first, because it registers
 * both buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Welnevan.CarEditor.View.Hud.Board;
using Welnevan.CarEditor.View.Hud.Bookmark;
using Welnevan.CarEditor.View.Hud.Elements;
using Welnevan.Model.Game.Board;
using Welnevan.View;

namespace Welnevan.CarEditor.View.Popup
{
    /// <summary>
    /// The board's objective: one element a target of the settings, the board's own one ticked with its parameter,
    /// and the number of moves. OK takes the ticked target (with the parameter entered) and the moves into the board
    /// and shows the palette's objectives; Cancel leaves the board as it was.
    /// </summary>
    public class ObjectivesPopup : EditorView, IBaseCarView
    {
        private readonly IBoardPanel boardPanel;
        private readonly IBookmarkPanel bookmarkPanel;
        /// <summary>
        /// Maps each element to the id of the target it stands for, which OnOk puts into the new
        /// TargetData.
        /// </summary>
        private readonly Dictionary<ObjectiveElement, int> elements = new Dictionary<ObjectiveElement, int>();

        public ObjectivesPopup(Controller.IEditorController controller, IBoardPanel boardPanel, IBookmarkPanel bookmarkPanel) : base(controller)
        {
            this.boardPanel = boardPanel;
            this.bookmarkPanel = bookmarkPanel;
            go = controller.Services.PrefabFactoryService.Create("ObjectivesPopup");
        }

        public GameObject GO
        {
            get { return go; }
        }

        private BoardData BoardData
        {
            get { return boardPanel.BoardData; }
        }

        public void Show()
        {
            foreach (var target in controller.Services.SettingsService.GetTargets())
            {
                var element = new ObjectiveElement(controller, new Objective { guiText = target.Name });
                // Only the board's current target starts ticked, and only its input shows the
                // stored parameter.
                element.toggle.isOn = target.Id == BoardData.Target.Id;
                element.inputField.text = element.toggle.isOn ? BoardData.Target.parameter.ToString() : "";
                addChildToChild("Panel/Objectives", element.GO);
                elements.Add(element, target.Id);
            }
            getChild("Panel/MovesInput").GetComponent<InputField>().text = BoardData.Moves.ToString();
            addOnClickEvent("Panel/ButtonOk", OnOk);
            addOnClickEvent("Panel/CancelButton", Destroy);
        }

        private void OnOk()
        {
            foreach (var pair in elements)
            {
                // Every ticked element overwrites Target, so when more than one is ticked the last
                // one enumerated wins. When none is ticked, the board keeps its old target.
                if (pair.Key.toggle.isOn)
                {
                    BoardData.Target = new TargetData(pair.Value, pair.Key.ParameterValue());
                }
            }
            int moves;
            // Only a positive whole number is taken: "0", "-2" or "abc" leave the board's moves as
            // they were.
            if (int.TryParse(getChild("Panel/MovesInput").GetComponent<InputField>().text, out moves) && moves > 0)
            {
                BoardData.Moves = moves;
            }
            // Setting another tab first makes the OBJECTIVES call a switch from a different tab,
            // whatever tab was open before.
            bookmarkPanel.SetBookmark(BookmarkTypes.COLORS);
            bookmarkPanel.SetBookmark(BookmarkTypes.OBJECTIVES);
            Destroy();
        }
    }
}
