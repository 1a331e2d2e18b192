// Stand-in for Unity's UnityEngine.Time (the engine is not here): every frame is a fixed 1/30 s of game time, so runs repeat exactly.
namespace UnityEngine
{
    public static class Time
    {
        internal const float FrameDuration = 1f / 30f;

        private static float scale = 1f;
        private static double timeValue;
        private static double unscaledTimeValue;

        public static float deltaTime
        {
            // A fixed frame length times timeScale; Unity measures the real length of each frame.
            get { return FrameDuration * scale; }
        }

        public static float unscaledDeltaTime
        {
            get { return FrameDuration; }
        }

        public static float time
        {
            get { return (float)timeValue; }
        }

        public static float unscaledTime
        {
            get { return (float)unscaledTimeValue; }
        }

        public static float realtimeSinceStartup
        {
            // Counted from frames here, not taken from the wall clock as in Unity.
            get { return unscaledTime; }
        }

        public static float timeSinceLevelLoad
        {
            get { return time; }
        }

        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

        internal static void BeginFrame()
        {
            frameCount++;
            timeValue += (double)scale / 30.0;
            unscaledTimeValue = frameCount / 30.0;
        }

        internal static void Reset()
        {
            scale = 1f;
            timeValue = 0.0;
            unscaledTimeValue = 0.0;
            frameCount = 0;
        }
    }
}
