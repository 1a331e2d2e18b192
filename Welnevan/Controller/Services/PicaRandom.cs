namespace Welnevan.Controller.Services
{
    /// <summary>
    /// The seeded generator behind level seeds (colours, directions, shuffles): the same seed gives
    /// the same sequence on every machine and run, independent of System.Random.
    /// Algorithm: a 32-bit linear congruential generator, state = state * 1664525 + 1013904223
    /// (mod 2^32, the Numerical Recipes constants), started from the seed's 32 bits; next(n) advances
    /// the state once and scales it into [0, n) by its high bits: (state * n) >> 32.
    /// </summary>
    public class PicaRandom
    {
        private const uint Multiplier = 1664525u;
        private const uint Increment = 1013904223u;

        private uint state;

        public PicaRandom(int seed)
        {
            // unchecked keeps the seed's bits as they are, so a negative seed is valid: -1 starts
            // the state at 4294967295.
            state = unchecked((uint) seed);
        }

        /// <summary>A number in [0, max); 0 when max is 0 or less.</summary>
        public int next(int max)
        {
            // A non-positive max returns 0 without advancing the state, so it does not shift any
            // later draw.
            if (max <= 0)
            {
                return 0;
            }
            state = unchecked(state * Multiplier + Increment);
            // The 64-bit product keeps the result below max. For example, state 2^31 with max 10
            // gives 5.
            return (int) (((ulong) state * (ulong) max) >> 32);
        }
    }
}
