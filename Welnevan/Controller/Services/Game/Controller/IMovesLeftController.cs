/*
 * Declares a move counter with a finish count, a decrement, saving, and adding an int amount.
 */
namespace Welnevan.Controller.Services.Game.Controller
{
    public interface IMovesLeftController 
    {
        int Count { get; }
        int FinishCount { get;}
        bool HasMoreMoves();
        void Decrease();
        void SaveMoves();
        void AddMoves(int value);
        
    }
}
