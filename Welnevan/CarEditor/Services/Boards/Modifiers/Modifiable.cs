using Welnevan.Model.Game.Board;

namespace Welnevan.CarEditor.Services.Boards.Modifiers
{
    /// <summary>What a click on a board field does to that field's data (the tool chosen in the editor's palette).</summary>
    public interface Modifiable
    {
        /// <summary>
        /// Called with the clicked field's data, which may not be part of the board yet.
        /// </summary>
        void Modify(FieldData field);
    }
}
