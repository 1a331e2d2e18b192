/*
 * Moves one car field to the farthest free cell the finder reports. When that cell is out of
 * bounds the car leaves the grid, and only its position and sort are updated. Otherwise the grid
 * entry is moved from the old cell to the new one.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Utils;
using Welnevan.View;

namespace Welnevan.Controller.Services.Game.Controller.Move
{
    public class CarMoveStrategy : IMoveStrategy, Destroyable
    {
        private readonly IBoardModel Model;
        
        public CarMoveStrategy(IBoardModel model)
        {
            Model = model;
        }

        public void Destroy()
        {
        }

        public void Move(IFieldModel field)
        {
            // The old position is taken before ReplacePosition so that UpdateFieldPosition can
            // clear the grid cell the car is leaving.
            Point prev = field.Position;
            Point newPos = Model.FinderModule.Helper.FindCarLastAvailablePosition(field);
            bool isFullMove = false;
            if (Model.BoundsModule.IsOutOfBounds(newPos))
            {
                Model.HolderModule.RemoveFieldOnGrid(field);
                isFullMove = true;
            }
            field.ReplacePosition(newPos);
            // Sort depends on the new row, so cars lower on the board draw in a different order
            // from cars higher up.
            field.ReplaceSort(SortOrder.SortVertically(-0.005f, newPos.y));
            if (!isFullMove)
            {
                Model.HolderModule.UpdateFieldPosition(field, prev);
            }
        }
    }
}
