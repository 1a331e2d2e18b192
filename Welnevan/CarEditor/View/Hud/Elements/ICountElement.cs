using Welnevan.Model.Game.Objects;

namespace Welnevan.CarEditor.View.Hud.Elements
{
    /// <summary>A car with a number entered for it (the randomness editor's count of that car).</summary>
    public interface ICountElement
    {
        /// <summary>
        /// Its Id becomes the CarRandom type the count is saved under.
        /// </summary>
        Car Car { get; }

        /// <summary>The entered number; 0 when empty, -1 when it is too large.</summary>
        int Count();
    }
}
