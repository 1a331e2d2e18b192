using System;
using System.Collections.ObjectModel;
using Welnevan.CarEditor.Models;
using Welnevan.CarEditor.Services.Http.Requests;
using Welnevan.Model.Game.Board;

namespace Welnevan.CarEditor.Services.BoardEditorService
{
    /// <summary>The boards of the server: the list, the loaded boards (edited in place) and saving the edited one.</summary>
    public interface IBoardEditorService
    {
        void LoadBoardsList(Action<ReadOnlyCollection<BoardListDto>> onLoaded);
        /// <summary>
        /// onLoaded runs only when the board arrived. After that, GetBoard and LastLoaded return
        /// its data.
        /// </summary>
        void LoadBoard(int boardId, Action onLoaded);
        /// <summary>
        /// Null for a board that was never loaded.
        /// </summary>
        BoardData GetBoard(int boardId);

        /// <summary>The board loaded last (the one being edited); null before any.</summary>
        BoardData LastLoaded { get; }

        /// <summary>Saves the last loaded board; the callback gets the request (see SaveBoard.Success).</summary>
        void SaveBoard(Action<SaveBoard> onSaved);
    }
}
