/*
 * Declares a resettable int buffer with a current Value, a GetNext that takes a count, and
 * GetLast.
 */
namespace Welnevan.Controller.Services.Game.Controller
{
    public interface ICarMultiplyBuffer
    {
        int Value { get; }
        int GetNext(int count);
        void Reset();
        int GetLast();
    }
}
