using UnityEngine;
using UnityEngine.UI;
using Welnevan.CarEditor.Models;

namespace Welnevan.CarEditor.Services.Converter
{
    /// <summary>
    /// The editor's import panel: the first call shows the edited board's data as text (to copy, or to paste another
    /// board's data over it), the next one hides it again; a pasted text that is board data is taken into the
    /// edited board when the panel is hidden, and the editor shows it again. The panel lies on the editor's screen and
    /// goes with it.
    /// </summary>
    public class ConverterService : IConverterService
    {
        public const string Prefab = "ImportPanel";

        private readonly IEditorServices Services;
        private GameObject panel;
        private string shownText;

        public ConverterService(IEditorServices services)
        {
            Services = services;
        }

        public void GetData()
        {
            // An open panel means this is the second call: it closes the panel and may import its
            // text.
            if (panel != null)
            {
                Hide();
                return;
            }
            var board = Services.BoardEditorService.LastLoaded;
            // With no board loaded there is nothing to show; no panel is made.
            if (board == null)
            {
                return;
            }
            panel = Services.PrefabFactoryService.Create(Prefab);
            // Parented to the current screen so it goes with it; false keeps the prefab's local
            // layout rather than its world position.
            panel.transform.SetParent(Services.ViewService.Current.GO.transform, false);
            // Kept so Hide can tell an edited text from the one shown.
            shownText = board.ToString();
            panel.GetComponentInChildren<InputField>().text = shownText;
        }

        private void Hide()
        {
            var text = panel.GetComponentInChildren<InputField>().text;
            // panel is cleared before any import, so the next call opens a new panel even when the
            // import returns early.
            Object.Destroy(panel);
            panel = null;
            var board = Services.BoardEditorService.LastLoaded;
            // Unchanged or empty text leaves the board as it is; the board may also have been
            // unloaded while the panel was open.
            if (board == null || text == shownText || string.IsNullOrEmpty(text))
            {
                return;
            }
            var imported = Parse(text);
            if (imported == null)
            {
                Debug.LogWarning("The import panel's text is no board: the board is left as it was");
                return;
            }
            // Only these settings and the fields are taken over; the board keeps its own id.
            board.Conversion = imported.Conversion;
            board.Moves = imported.Moves;
            board.Tutorial = imported.Tutorial;
            board.Target = imported.Target;
            board.Randomness = imported.Randomness;
            // Walked over a copy, so RemoveField can change board.Fields without breaking the
            // loop.
            foreach (var field in new System.Collections.Generic.List<Welnevan.Model.Game.Board.FieldData>(board.Fields))
            {
                board.RemoveField(field);
            }
            foreach (var field in imported.Fields)
            {
                board.AddField(field);
            }
            // The editor is reopened on the same board id so the imported fields are drawn.
            Services.ViewService.ShowLevelEditor(board.Id, LevelEditorMode.Default).Show();
        }

        /// <summary>The board that the text holds; null where it is no board (not JSON, or JSON without fields).</summary>
        private static Welnevan.Model.Game.Board.BoardData Parse(string text)
        {
            // Only Json.NET errors are caught; any other exception reaches the caller.
            try
            {
                var board = JSON.Parse<Welnevan.Model.Game.Board.BoardData>(text);
                // JSON that parses but has no fields counts as no board, so an unrelated snippet
                // cannot empty the edited board.
                return board != null && board.fields != null && board.fields.Count > 0 ? board : null;
            }
            catch (Newtonsoft.Json.JsonException)
            {
                return null;
            }
        }
    }
}
