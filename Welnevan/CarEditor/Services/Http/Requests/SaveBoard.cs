using Newtonsoft.Json.Linq;
using Welnevan.Controller.Services.HttpService;

namespace Welnevan.CarEditor.Services.Http.Requests
{
    /// <summary>
    /// PUT boards/{id}: saves a board (its data as JSON, see BoardData.ToString). The body is the board as the server
    /// keeps it: id, name and data; the server answers the board it keeps. The save succeeded when that answer is the
    /// board that was sent.
    /// </summary>
    public class SaveBoard : HttpRequest
    {
        public const string Method = "boards";

        private readonly string data;
        private bool success;

        public int BoardId { get; private set; }

        /// <summary>The board's name in the server's list; the id when not given.</summary>
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                // The body is rebuilt on every set, so a name given after construction still
                // reaches the request.
                Body = Build();
            }
        }

        private string name;

        public SaveBoard(int boardId, string data) : base(null, Method, boardId)
        {
            BoardId = boardId;
            this.data = data;
            // Built here with the id as name, in case Name is never set.
            Body = Build();
        }

        public string Build()
        {
            var board = new JObject();
            board["Id"] = BoardId;
            board["name"] = Name ?? BoardId.ToString();
            // Parsed so the data is nested as JSON, not as a quoted string; data that is not JSON
            // throws here and so already in the constructor.
            board["Data"] = JToken.Parse(data);
            return board.ToString(Newtonsoft.Json.Formatting.None);
        }

        public bool Success()
        {
            return success;
        }

        public override void OnSuccess(string rawJson)
        {
            // Reaching OnSuccess is not enough: the save counts only when the answer holds the
            // same data and id.
            success = IsSentBoard(rawJson);
            if (SuccessCallback != null)
            {
                SuccessCallback.DynamicInvoke(this);
            }
        }

        /// <summary>Answers the request with a failure (the server refused it or could not be reached).</summary>
        public void OnFailure()
        {
            success = false;
            if (SuccessCallback != null)
            {
                SuccessCallback.DynamicInvoke(this);
            }
        }

        private bool IsSentBoard(string rawJson)
        {
            try
            {
                var answer = JObject.Parse(rawJson);
                // DeepEquals compares structure, so key order and whitespace in the answer do not
                // matter; an answer without Id gives null and fails.
                return JToken.DeepEquals(answer["Data"], JToken.Parse(data)) && answer.Value<int?>("Id") == BoardId;
            }
            catch (Newtonsoft.Json.JsonException)
            {
                return false;
            }
        }
    }
}
