namespace Welnevan.Controller.Services
{
    /// <summary>
    /// The main camera, looked up once (UnityEngine.Camera.main) and again only after it was destroyed.
    /// </summary>
    public static class CameraUtils
    {
        private static UnityEngine.Camera cached;

        public static UnityEngine.Camera main
        {
            get
            {
                // Unity's overloaded == also counts a destroyed camera as null, so a new scene's
                // main camera is looked up again.
                if (cached == null)
                {
                    cached = UnityEngine.Camera.main;
                }
                return cached;
            }
        }
    }
}
