/*
 * Names three input stages, Hit, Move and Release, in that declared order.
 */
namespace Welnevan.Controller.Services.Game.Controller
{
    public enum InputState
    {
        Hit,
        Move,
        Release
    }
}
