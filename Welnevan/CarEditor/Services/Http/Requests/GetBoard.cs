/*
 * Requests one board by id and, on success, parses the answer into DataDto before invoking the
 * callback.
 */
using Welnevan.CarEditor.Models;
using Welnevan.Controller.Services.HttpService;

namespace Welnevan.CarEditor.Services.Http.Requests
{
    /// <summary>GET boards/{id}: one board of the server, its id, name and data.</summary>
    public class GetBoard : HttpRequest
    {
        public const string Method = "boards";

        public int BoardId { get; private set; }

        public BoardDto DataDto { get; private set; }

        public GetBoard(int boardId) : base(null, Method, boardId)
        {
            BoardId = boardId;
        }

        public override void OnSuccess(string rawJson)
        {
            DataDto = JSON.Parse<BoardDto>(rawJson);
            // The callback receives this request, so DataDto must be set first for it to read.
            SuccessCallback.DynamicInvoke(this);
        }
    }
}
