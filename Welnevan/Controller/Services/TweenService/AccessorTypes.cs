/*
 * Three transform properties with explicit values 0 to 2: position, scale and rotation.
 */
namespace Welnevan.Controller.Services.TweenService
{
    public enum AccessorTypes
    {
        Position = 0,
        Scale = 1,
        Rotation = 2
    }
}
