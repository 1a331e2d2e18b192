/*
 * Integer code for scaling X and Y together; no single-axis scale code is defined.
 */
namespace Welnevan.Controller.Services.TweenService
{
    public static class ScaleAccessorType
    {
        public const int XY = 1;
    }
}
