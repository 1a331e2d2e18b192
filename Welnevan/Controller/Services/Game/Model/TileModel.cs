using Welnevan.Controller.Utils;
using Welnevan.View;

namespace Welnevan.Controller.Services.Game.Model
{
    /// <summary>
    /// Concrete logical data model of a tile, which defines behaviour that is potentially shared amongst all tiles, like
    ///  position and empty states.
    /// </summary>
    public class TileModel : ITileModel, Destroyable
    {

        /// <summary>
        /// With this constructor Blocked stays false.
        /// </summary>
        public TileModel(Point position)
        {
            Position = position;
        }

        public TileModel(Point position, bool blocked)
        {
            Position = position;
            Blocked = blocked;
        }

        public IFieldModel Model { get; set; }

        public Point Position { get; private set;  }

        public int Arrow { get; set; }

        public bool Blocked { get; set; }

        public int Barrier { get; set; }

        public int Target { get; set; }

        public int Sign { get; set; }

        public int Stop { get; set; }

        public bool Roller { get; set; }

        /// <summary>
        /// Returns whether this field model has been set to default state (nothing there, unblocked), or not
        /// </summary>
        /// <returns></returns>
        public bool IsEmpty()
        {
            // A tile with no field but a nonzero Barrier is not empty, because IsBlocked includes
            // Barrier.
            return Model == null && !IsBlocked;
        }

        /// <summary>
        /// is check at logc level and does not mimic view state 
        /// </summary>
        public bool IsBlocked { get { return Blocked || Barrier != 0; } }

        /// <summary>
        /// Resets this model for re-use and/or destroys it.
        /// </summary>
        public void Destroy()
        {
            // Position and Roller survive Destroy, while every other property returns to its
            // default.
            Arrow = 0;
            Target = 0;
            Model = null;
            Barrier = 0;
            Sign = 0;
            Stop = 0;
            Blocked = false;
        }
    }

}
