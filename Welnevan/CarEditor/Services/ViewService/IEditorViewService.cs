using Welnevan.CarEditor.Models;
using Welnevan.CarEditor.View;
using Welnevan.Controller.Services.ViewService;
using Welnevan.View;

namespace Welnevan.CarEditor.Services.ViewService
{
    /// <summary>The level editor's screens: the board chooser, the board editor and the test game (IViewService).</summary>
    public interface IEditorViewService : IViewService
    {
        /// <summary>The screen shown last.</summary>
        IBaseCarView Current { get; }

        /// <summary>
        /// The chooser or test game shown before is destroyed first.
        /// </summary>
        LevelChooserView ShowLevelChooser();
        /// <summary>
        /// boardId picks the board to edit and mode how the editor opens it.
        /// </summary>
        LevelEditorView ShowLevelEditor(int boardId, LevelEditorMode mode);
    }
}
