using Welnevan.Model.Game.Board;

namespace Welnevan.CarEditor.Models
{
    /// <summary>A board as the server keeps it: id, name and the board data.</summary>
    public class BoardDto : BoardListDto
    {
        /// <summary>
        /// Null when the server sends no data. LoadBoard then puts an empty BoardData here.
        /// </summary>
        public BoardData Data { get; set; }
    }
}
