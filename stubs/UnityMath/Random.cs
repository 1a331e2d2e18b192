// Stand-in for Unity's UnityEngine.Random (the engine is not here): one seeded System.Random, so that runs repeat exactly.
namespace UnityEngine
{
    public static class Random
    {
        internal const int DefaultSeed = 12345;

        private static System.Random generator = new System.Random(DefaultSeed);

        // Restarts the sequence (the player and tests call it to start each run alike).
        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        // A number in [min, max); min when the range is empty. As Unity, a reversed range gives (max, min].
        public static int Range(int min, int max)
        {
            if (min == max)
            {
                return min;
            }
            if (min < max)
            {
                return generator.Next(min, max);
            }
            return (int)(min - generator.NextInt64(0, (long)min - max));
        }

        // A number in [min, max], both ends included.
        public static float Range(float min, float max)
        {
            return min + (float)generator.NextDouble() * (max - min);
        }

        // A number in [0, 1].
        public static float value
        {
            get { return (float)generator.NextDouble(); }
        }
    }
}
