// Stands in for the game's servers: one HTTP answer of the server stand-in.
using System.Text;

namespace Welnevan.GameServer
{
    internal sealed class Reply
    {
        public Reply(int status, byte[] body, string contentType)
        {
            Status = status;
            Body = body ?? new byte[0];
            ContentType = contentType;
        }

        public int Status { get; }

        public byte[] Body { get; }

        public string ContentType { get; }

        public static Reply Json(string json)
        {
            return new Reply(200, Encoding.UTF8.GetBytes(json), "application/json");
        }

        public static Reply NotFound()
        {
            return new Reply(404, Encoding.UTF8.GetBytes("Not Found"), "text/plain");
        }

        public static Reply BadRequest(string why)
        {
            return new Reply(400, Encoding.UTF8.GetBytes(why), "text/plain");
        }
    }
}
