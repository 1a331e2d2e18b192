/*
 * Declares three star names, FIRST, SECOND and THIRD, with default underlying values 0 to 2.
 */
namespace Welnevan.Controller.Services.Game.Controller
{
    public enum StarType
    {
        FIRST,
        SECOND,
        THIRD
    }
}
