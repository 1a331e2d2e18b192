/*
 * Easing functions that map progress t from 0 to 1 onto a value that starts at 0 and ends at 1;
 * the back variants leave that range in between.
 */
namespace Welnevan.Controller.Services.TweenService
{
    public static class Easing
    {
        public static float linear(float t)
        {
            return t;
        }

        public static float backIn(float t)
        {
            // a sets the overshoot depth; backIn(0.5) = 0.25 × (2.70158 × 0.5 − 1.70158), which is
            // about -0.088.
            const float a = 1.70158f;
            return t * t * ((a + 1) * t - a);
        }

        public static float backOut(float t)
        {
            const float a = 1.70158f;
            // --t shifts t by -1 first, so t = 0 gives 1 − 1 × 1 = 0 and t = 1 gives 1.
            return 1 - (--t) * t * (-(a + 1) * t - a);
        }

        public static float bounceIn(float t)
        {
            // Mirrors bounceOut in both time and value.
            return 1 - bounceOut(1 - t);
        }

        public static float bounceOut(float t)
        {
            const float a = 4f / 11f;
            const float b = 8f / 11f;
            const float c = 10f / 11f;

            const float k = 7.5625f;

            if (t < a) return k * t * t;
            if (t < b) return k * (t -= 6f / 11f) * t + 0.75f;
            if (t < c) return k * (t -= 9f / 11f) * t + 0.9375f;
            // At t = 1 this gives 7.5625 × (1/22)² + 0.984375 = 1.
            return k * (t -= 21f / 22f) * t + 0.984375f;
        }

        public static float bounceInOut(float t)
        {
            // The first half plays bounceIn and the second half plays bounceOut, each squeezed
            // into half the time and half the range.
            return t < 0.5f ? bounceIn(t * 2) * 0.5f : bounceOut(t * 2 - 1) * 0.5f + 0.5f;
        }
    }
}
