using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;
using UnityEngine.Networking;
using Welnevan.CarEditor.Models;
using Welnevan.CarEditor.Services.Http.Requests;
using Welnevan.Model.Game.Board;

namespace Welnevan.CarEditor.Services.BoardEditorService
{
    /// <summary>
    /// The boards of the server's REST API: the list (GET boards), one board (GET boards/{id}), kept here once loaded
    /// and edited in place by the editor, and the save of the last loaded board (PUT boards/{id} with its id, name and
    /// data, as BoardsFixer puts a board).
    /// </summary>
    public class BoardEditorService : IBoardEditorService
    {
        private readonly IEditorServices Services;
        /// <summary>
        /// Loaded boards by id. Loading a board again replaces the entry, and the editor edits the
        /// BoardData kept here in place.
        /// </summary>
        private readonly Dictionary<int, BoardDto> boards = new Dictionary<int, BoardDto>();
        private BoardDto lastLoaded;

        public BoardEditorService(IEditorServices services)
        {
            Services = services;
        }

        public void LoadBoardsList(Action<ReadOnlyCollection<BoardListDto>> onLoaded)
        {
            Services.HttpService.Send(new GetBoards(), request => onLoaded(request.Boards.AsReadOnly()), code =>
            {
                // The server answers 404 while it keeps no board.
                Debug.LogWarning("The boards could not be loaded: " + code);
                // Every failure gives the caller an empty list, so onLoaded is always called.
                onLoaded(new List<BoardListDto>().AsReadOnly());
            });
        }

        public void LoadBoard(int boardId, Action onLoaded)
        {
            // On failure the error is only logged and onLoaded is not called.
            Services.HttpService.Send(new GetBoard(boardId), request =>
            {
                var board = request.DataDto;
                if (board.Data == null)
                {
                    // A board without data gets an empty one, so the editor always has data to
                    // change.
                    board.Data = new BoardData();
                }
                // The requested id is written into both the data and the DTO, whatever the body
                // carried.
                board.Data.Id = boardId;
                board.Id = boardId;
                boards[boardId] = board;
                lastLoaded = board;
                onLoaded();
            }, code => Debug.LogError("The board " + boardId + " could not be loaded: " + code));
        }

        public BoardData GetBoard(int boardId)
        {
            BoardDto board;
            return boards.TryGetValue(boardId, out board) ? board.Data : null;
        }

        public BoardData LastLoaded
        {
            get { return lastLoaded != null ? lastLoaded.Data : null; }
        }

        public void SaveBoard(Action<SaveBoard> onSaved)
        {
            // Needs a board loaded by LoadBoard first, because lastLoaded is used without a check.
            // The data is sent as its text form.
            var request = new SaveBoard(lastLoaded.Id, lastLoaded.Data.ToString()) { Name = lastLoaded.name };
            request.SuccessCallback = onSaved;
            // A PUT with the JSON from Build(), sent through the controller's coroutine and not
            // through HttpService.
            var put = UnityWebRequest.Put(Services.UrlBuilderService.CreateURL(request), request.Build());
            put.SetRequestHeader("Content-Type", "application/json");
            Services.Controller.Send(put, request.OnSuccess, error =>
            {
                Debug.LogError("The board " + request.BoardId + " could not be saved: " + error);
                request.OnFailure();
            });
        }
    }
}
