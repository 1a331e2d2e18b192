/*
 * Declares a resettable int buffer like ICarMultiplyBuffer, but its GetNext takes no count.
 */
namespace Welnevan.Controller.Services.Game.Controller
{
    public interface ICarRunBuffer
    {
        int GetNext();
        void Reset();
        int GetLast();
    }
}
