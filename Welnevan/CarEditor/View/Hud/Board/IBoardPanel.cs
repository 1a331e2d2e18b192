using Welnevan.CarEditor.Services.Boards.Finder;
using Welnevan.CarEditor.Services.Boards.Modifiers;
using Welnevan.Model.Game.Board;

namespace Welnevan.CarEditor.View.Hud.Board
{
    /// <summary>The edited board's grid: the modifier a click on a field applies, the board's data and its size.</summary>
    public interface IBoardPanel
    {
        /// <summary>
        /// null while no palette object is chosen; clicks on fields are then ignored.
        /// </summary>
        Modifiable Modifier { get; set; }
        ISeedFinder SeedFinder { get; }
        int BoardId { get; }
        BoardData BoardData { get; }

        void ExecuteAction(BoardPanelActionType type);
        BoardFieldElement GetFieldElement(int i, int j);
        int GetRows();
        int GetColumns();
    }
}
