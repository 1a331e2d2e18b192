using Welnevan.CarEditor.View.Hud.Board;
using Welnevan.Model;
using Welnevan.Model.Game.Board;
using Welnevan.Model.Game.Objects;

namespace Welnevan.CarEditor.Services.Boards.Modifiers
{
    /// <summary>
    /// In the seed finder: marks the car wanted on a field (its kind, and its direction on further clicks), for the
    /// seed finder to look for a board seed that draws it there; a click with the same car and direction takes it away.
    /// </summary>
    public class SeedCarModifier : FieldModifier
    {
        private readonly Car Car;

        public SeedCarModifier(IBoardPanel boardPanel, Car car) : base(boardPanel)
        {
            Car = car;
        }

        public override void Modify(FieldData field)
        {
            // Fields outside the board take no seed car.
            if (!BoardData.Contains(field))
            {
                return;
            }
            // A different car, or none, replaces what is marked and starts again at LEFT.
            if (field.SeedObjectId != Car.Id)
            {
                field.SeedObjectId = Car.Id;
                field.SeedAsset = Car.Asset;
                field.SeedDirection = (int)Direction.LEFT;
            }
            else if (field.SeedDirection < (int)Direction.UP)
            {
                // Directions below UP turn on; the click after UP takes the car away.
                field.SeedDirection = NextDirection(field.SeedDirection);
            }
            else
            {
                // All three seed values go back to empty together, so no direction or asset
                // outlives its car.
                field.SeedObjectId = 0;
                field.SeedAsset = null;
                field.SeedDirection = 0;
            }
            // Nothing is added to the board here; the seed finder is refreshed to show the change.
            BoardPanel.SeedFinder.Refresh();
        }
    }
}
