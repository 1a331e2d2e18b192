using UnityEngine;

namespace Welnevan.Controller.Utils
{
    /// <summary>
    /// The platform the game runs on, as the code asks for it: WebGL has no streaming assets
    /// and no analytics; Android and iOS pick their store-specific settings.
    /// </summary>
    public static class Platforms
    {
        public static bool WebGl
        {
            // This is read against Application.platform on every access. In the editor none of the
            // three is true.
            get { return Application.platform == RuntimePlatform.WebGLPlayer; }
        }

        public static bool Android
        {
            get { return Application.platform == RuntimePlatform.Android; }
        }

        public static bool IOS
        {
            get { return Application.platform == RuntimePlatform.IPhonePlayer; }
        }
    }
}
