/*
 * Holds one request's outcome: success flag, code, error text, a time value, URL, and the payload
 * as bytes, text, audio or texture.
 */
namespace Welnevan.Controller.Services
{
    public class RequestResponse
    {
        public bool succeed;
        public int code;
        public string error;
        public byte[] bytes;
        public string text;
        public long time;
        public UnityEngine.AudioClip audio;
        public UnityEngine.Texture2D texture;
        public string url;
    }
}
