// Stand-in for Unity's UnityEngine.Screen and Resolution (the engine is not here): a portrait phone screen of 1080x1920 unless the game sets another.
namespace UnityEngine
{
    public enum ScreenOrientation
    {
        Unknown = 0,
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5
    }

    public struct Resolution
    {
        public int width { get; set; }

        public int height { get; set; }

        public int refreshRate { get; set; }

        public override string ToString()
        {
            return width + " x " + height + " @ " + refreshRate + "Hz";
        }
    }

    public static class Screen
    {
        private const int DefaultWidth = 1080;
        private const int DefaultHeight = 1920;

        private static int widthValue = DefaultWidth;
        private static int heightValue = DefaultHeight;

        public static int width
        {
            get { return widthValue; }
        }

        public static int height
        {
            get { return heightValue; }
        }

        public static float dpi
        {
            // Fixed at 420 in this stub; Unity reports the device's dots per inch, or 0 when it
            // cannot tell.
            get { return 420f; }
        }

        public static bool fullScreen { get; set; }

        private static ScreenOrientation orientationValue = ScreenOrientation.Portrait;

        public static ScreenOrientation orientation
        {
            get { return orientationValue; }
            set { orientationValue = value; }
        }

        public static int sleepTimeout { get; set; }

        public static Resolution currentResolution
        {
            get
            {
                Resolution r = new Resolution();
                r.width = widthValue;
                r.height = heightValue;
                // Always 60 Hz here; Unity reports the display's own refresh rate.
                r.refreshRate = 60;
                return r;
            }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            widthValue = width;
            heightValue = height;
            fullScreen = fullscreen;
        }

        internal static void Reset()
        {
            widthValue = DefaultWidth;
            heightValue = DefaultHeight;
            orientation = ScreenOrientation.Portrait;
        }
    }
}
