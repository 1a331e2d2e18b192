using System.Collections.Generic;
using Welnevan.CarEditor.Models;
using Welnevan.Controller.Services.HttpService;

namespace Welnevan.CarEditor.Services.Http.Requests
{
    /// <summary>GET boards: the list of the server's boards (id and name of each).</summary>
    public class GetBoards : HttpRequest
    {
        public const string Method = "boards";

        public List<BoardListDto> Boards { get; private set; }

        public GetBoards() : base(null, Method)
        {
        }

        public override void OnSuccess(string rawJson)
        {
            // A null from the parse becomes an empty list, so callers can walk Boards after a
            // success.
            Boards = JSON.Parse<List<BoardListDto>>(rawJson) ?? new List<BoardListDto>();
            SuccessCallback.DynamicInvoke(this);
        }
    }
}
