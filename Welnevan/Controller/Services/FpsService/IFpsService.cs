/*
 * Declares screen Width and Height, a dpi-based resolution factor, and a resolution adjustment.
 */
namespace Welnevan.Controller.Services.FpsService
{
    public interface IFpsService
    {
        int Width { get; }
        int Height { get; }
        int GetResolutionFactor(float dpi);
        void AdjustResolution();
    }
}
