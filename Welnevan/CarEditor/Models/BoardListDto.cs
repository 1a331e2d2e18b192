namespace Welnevan.CarEditor.Models
{
    /// <summary>An entry of the server's board list: the board's id and name.</summary>
    public class BoardListDto
    {
        /// <summary>
        /// The board's name, which SaveBoard sends back with the board.
        /// </summary>
        public string name;

        public int Id { get; set; }
    }
}
