/*
 * Integer code for rotation about Z, the only rotation axis that has a code.
 */
namespace Welnevan.Controller.Services.TweenService
{
    public static class RotationAccessorType
    {
        public const int Z = 1;
    }
}
