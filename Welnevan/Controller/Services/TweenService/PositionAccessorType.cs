/*
 * Integer codes for the position axes to tween; XY is 3, the bitwise OR of X (1) and Y (2).
 */
namespace Welnevan.Controller.Services.TweenService
{
    public static class PositionAccessorType
    {
        public const int X = 1;
        public const int Y = 2;
        public const int XY = 3;
    }
}
