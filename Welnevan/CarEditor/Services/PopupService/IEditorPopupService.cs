/*
 * Each method opens one editor popup and returns it to the caller. The arguments are what that
 * popup works on, such as the board data, the board and palette panels or the car randomness, or a
 * callback for the play button.
 */
using System;
using Welnevan.CarEditor.View.Hud.Board;
using Welnevan.CarEditor.View.Hud.Bookmark;
using Welnevan.CarEditor.View.Popup;
using Welnevan.Model.Game.Board;
using Welnevan.View;

namespace Welnevan.CarEditor.Services.PopupService
{
    /// <summary>The level editor's popups.</summary>
    public interface IEditorPopupService
    {
        BackPopup ShowBack();
        GameResultPopup ShowGameResult();
        SavePopup ShowSaves();
        SeedPopup ShowSeeds(Action onPlayClicked);
        TutorialEditorPopup ShowTutorial(BoardData boardData);
        IBaseCarView ShowObjectives(IBoardPanel boardPanel, IBookmarkPanel bookmarkPanel);
        IBaseCarView ShowRandomness(CarRandomness randomness);
    }
}
