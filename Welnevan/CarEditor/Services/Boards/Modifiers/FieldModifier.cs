using Welnevan.CarEditor.View.Hud.Board;
using Welnevan.Model;
using Welnevan.Model.Game.Board;

namespace Welnevan.CarEditor.Services.Boards.Modifiers
{
    /// <summary>
    /// Clears a field: it stays a field of the board, empty, with no car, object, state or barrier (a barrier that
    /// starts or passes here is removed with all its parts). The base of the other modifiers.
    /// </summary>
    public class FieldModifier : Modifiable
    {
        protected readonly IBoardPanel BoardPanel;

        public FieldModifier(IBoardPanel boardPanel)
        {
            BoardPanel = boardPanel;
        }

        /// <summary>
        /// Read through the panel each time, so the panel's current board is the one changed.
        /// </summary>
        protected BoardData BoardData
        {
            get { return BoardPanel.BoardData; }
        }

        public virtual void Modify(FieldData field)
        {
            // RemoveBarrier must run before ClearObject, because it needs the start's direction
            // and ClearObject sets it to 0.
            RemoveBarrier(field);
            ClearObject(field);
            // ClearObject leaves these values, so a full clear resets them here.
            field.Arrow = 0;
            field.sign = 0;
            field.stop = 0;
            field.Target = 0;
            AddToBoard(field);
        }

        /// <summary>Makes the field a part of the board's data (a new field of an empty board position).</summary>
        protected void AddToBoard(FieldData field)
        {
            // A field of an empty position may not be in the board yet. The check keeps it from
            // being added twice.
            if (!BoardData.Contains(field))
            {
                BoardData.AddField(field);
            }
        }

        /// <summary>Takes away what stands on the field (car, blocker, target object) and its states.</summary>
        protected static void ClearObject(FieldData field)
        {
            field.setType(FIELDS.Empty);
            field.ObjectId = 0;
            field.Direction = 0;
            field.Color = FieldColor.None;
            field.Status.Clear();
            field.Tarpaulin = FieldColor.None;
            field.stake = 0;
            field.pole = 0;
            field.block = 0;
        }

        /// <summary>Puts a status on the field once.</summary>
        protected static void AddStatus(FieldData field, CarStateTypes state)
        {
            if (state != CarStateTypes.NONE && !field.hasStatus(state))
            {
                // Stored as the enum member's name, so renaming a CarStateTypes member changes
                // what is written and matched.
                field.Status.Add(state.ToString());
            }
        }

        protected static void RemoveStatus(FieldData field, CarStateTypes state)
        {
            field.Status.Remove(state.ToString());
        }

        /// <summary>The next of the four directions (LEFT, DOWN, RIGHT, UP), LEFT after none.</summary>
        protected static int NextDirection(int direction)
        {
            // Values outside LEFT..UP, including 0, give LEFT; UP wraps to LEFT.
            return direction >= (int)Welnevan.Model.Direction.UP || direction < (int)Welnevan.Model.Direction.LEFT
                ? (int)Welnevan.Model.Direction.LEFT
                : direction + 1;
        }

        /// <summary>Counts a value up from 1 to max and then back to 0.</summary>
        protected static int NextStage(int value, int max)
        {
            // E.g. with max 3: 0 → 1 → 2 → 3 → 0.
            return value >= max ? 0 : value + 1;
        }

        protected FieldData GetField(int x, int y)
        {
            // Positions off the panel's grid give null. Inside it, the key is "x_y", e.g. "2_5".
            if (x < 0 || y < 0 || x >= BoardPanel.GetColumns() || y >= BoardPanel.GetRows())
            {
                return null;
            }
            return BoardData.GetField(x + "_" + y);
        }

        protected FieldData GetNeighbour(FieldData field, Direction direction)
        {
            var point = BarriersUtils.GetNeighbourPositionByDirection(field, direction);
            return GetField(point.x, point.y);
        }

        /// <summary>Removes the barrier that starts on the field, or the whole barrier the field is a part of.</summary>
        protected void RemoveBarrier(FieldData field)
        {
            if (field.Barrier <= 0)
            {
                return;
            }
            // A part carries BarrierSign and leads back to its start. A part whose start is not
            // found is cleared alone.
            var start = field.Barrier == EditorUtils.BarrierSign ? FindBarrierStart(field) : field;
            if (start == null)
            {
                field.Barrier = 0;
                return;
            }
            var direction = (Direction)start.Direction;
            // On the start, Barrier is the length; on its parts it is BarrierSign.
            var length = start.Barrier;
            start.Barrier = 0;
            var part = GetNeighbour(start, direction);
            // Clears at most length parts and stops at the first field that is not a part, so a
            // neighbouring barrier is left alone.
            for (; part != null && length > 0 && part.Barrier == EditorUtils.BarrierSign; length--)
            {
                part.Barrier = 0;
                part = GetNeighbour(part, direction);
            }
            // Whichever way, the clicked field ends with no barrier.
            field.Barrier = 0;
        }

        private FieldData FindBarrierStart(FieldData part)
        {
            foreach (var candidate in BoardData.Fields)
            {
                // Only starts that have a direction are candidates.
                if (candidate.Barrier <= 0 || candidate.Barrier == EditorUtils.BarrierSign || candidate.Direction == 0)
                {
                    continue;
                }
                var direction = (Direction)candidate.Direction;
                var next = GetNeighbour(candidate, direction);
                for (var i = 0; next != null && i < candidate.Barrier; i++)
                {
                    // Matched by position, not by reference.
                    if (next.Position == part.Position)
                    {
                        return candidate;
                    }
                    next = GetNeighbour(next, direction);
                }
            }
            return null;
        }
    }
}
