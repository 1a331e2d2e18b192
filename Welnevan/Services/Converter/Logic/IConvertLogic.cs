/*
 * Takes a BoardData through Convert, which returns nothing, and gives an int through
 * GetConversion.
 */
using Welnevan.Model.Game.Board;

namespace Welnevan.Services.Converter.Logic
{
    public interface IConvertLogic
    {
        void Convert(BoardData value);

        int GetConversion();
    }
}
