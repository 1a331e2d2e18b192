namespace Welnevan.CarEditor.Services.Boards.Finder
{
    /// <summary>
    /// The seed finder: from the cars marked on the random fields of the board it makes the board seed that draws
    /// exactly those cars (see CarColorAndDirectionProcess).
    /// </summary>
    public interface ISeedFinder
    {
        /// <summary>The board seed for the marked cars.</summary>
        string Seed { get; }

        /// <summary>
        /// Start shows the seed. Exit clears every field's marks and the seed.
        /// </summary>
        void Start();
        void Exit();

        /// <summary>Makes the seed again after a field's marked car changed.</summary>
        void Refresh();
    }
}
