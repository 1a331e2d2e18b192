/*
 * Answers board queries: neighbour lookups around a position, predicate searches over all fields,
 * and match-three detection for cars. A car takes part in matching only when it is a car field
 * without the SLEEP or TARPAULIN state, and two cars match when their ids are equal. FindMatches
 * scans every field, starts a run only at the first car of a line, extends it toward higher x or
 * higher y, and keeps runs of at least MIN_MATCH. IsMatchThree instead tests one position against
 * the six ways it can sit in a line of three.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Model;
using Point = Welnevan.Controller.Utils.Point;

namespace Welnevan.Controller.Services.Game.Controller
{
    public class FinderModule : IFinderModule
    {
        /// <summary>
        /// Shortest run that FindMatches keeps.
        /// </summary>
        private const int MIN_MATCH = 3;
        private const int undefinedId = -1;
        private readonly IFinderHelper helper;
        private readonly IBoardModel model;

        public FinderModule(IBoardModel model)
        {
            this.model = model;
            // The helper receives this module and the model, so it can call back into these
            // queries.
            helper = new FinderHelper(this, model);
        }

        public IFinderHelper Helper
        {
            get { return helper; }
        }

        /// <summary>
        /// Collects the four orthogonal tiles whose emptiness equals empty, in the order x-1, x+1,
        /// y-1, y+1.
        /// </summary>
        public List<ITileModel> GetNeighbours(Point position, bool empty)
        {
            List<ITileModel> list = new List<ITileModel>();
            if (model.IsTileEmpty(position.x - 1, position.y) == empty) list.Add(model.GetTile(position.x - 1, position.y));
            if (model.IsTileEmpty(position.x + 1, position.y) == empty) list.Add(model.GetTile(position.x + 1, position.y));
            if (model.IsTileEmpty(position.x, position.y - 1) == empty) list.Add(model.GetTile(position.x, position.y - 1));
            if (model.IsTileEmpty(position.x, position.y + 1) == empty) list.Add(model.GetTile(position.x, position.y + 1));

            return list;
        }

        /// <summary>
        /// Same four neighbours as GetNeighbours, but returns the fields that exist and pass
        /// predicate.
        /// </summary>
        public List<IFieldModel> FindNeighbours(Point position, System.Predicate<IFieldModel> predicate)
        {
            List<IFieldModel> list = new List<IFieldModel>();
            if (model.GetField(position.x - 1, position.y) != null && predicate(model.GetField(position.x - 1, position.y)))
                list.Add(model.GetField(position.x - 1, position.y));
            if (model.GetField(position.x + 1, position.y) != null && predicate(model.GetField(position.x + 1, position.y)))
                list.Add(model.GetField(position.x + 1, position.y));
            if (model.GetField(position.x, position.y - 1) != null && predicate(model.GetField(position.x, position.y - 1)))
                list.Add(model.GetField(position.x, position.y - 1));
            if (model.GetField(position.x, position.y + 1) != null && predicate(model.GetField(position.x, position.y + 1)))
                list.Add(model.GetField(position.x, position.y + 1));

            return list;
        }

        /// <summary>
        /// Walks the eight surrounding cells as a ring. It starts at (x-1, y-1), goes up in y,
        /// across in x, then back down in y, and ends at (x, y-1).
        /// </summary>
        public List<IFieldModel> FindNeighboursAndExtremes(Point position, System.Predicate<IFieldModel> predicate)
        {
            List<IFieldModel> list = new List<IFieldModel>();

            if (model.GetField(position.x - 1, position.y - 1) != null && predicate(model.GetField(position.x - 1, position.y - 1)))
                list.Add(model.GetField(position.x - 1, position.y - 1));
            if (model.GetField(position.x - 1, position.y) != null && predicate(model.GetField(position.x - 1, position.y)))
                list.Add(model.GetField(position.x - 1, position.y));
            if (model.GetField(position.x - 1, position.y + 1) != null && predicate(model.GetField(position.x - 1, position.y + 1)))
                list.Add(model.GetField(position.x - 1, position.y + 1));
            if (model.GetField(position.x, position.y + 1) != null && predicate(model.GetField(position.x, position.y + 1)))
                list.Add(model.GetField(position.x, position.y + 1));
            if (model.GetField(position.x + 1, position.y + 1) != null && predicate(model.GetField(position.x + 1, position.y + 1)))
                list.Add(model.GetField(position.x + 1, position.y + 1));
            if (model.GetField(position.x + 1, position.y) != null && predicate(model.GetField(position.x + 1, position.y)))
                list.Add(model.GetField(position.x + 1, position.y));
            if (model.GetField(position.x + 1, position.y - 1) != null && predicate(model.GetField(position.x + 1, position.y - 1)))
                list.Add(model.GetField(position.x + 1, position.y - 1));
            if (model.GetField(position.x, position.y - 1) != null && predicate(model.GetField(position.x, position.y - 1)))
                list.Add(model.GetField(position.x, position.y - 1));

            return list;
        }

        public List<IFieldModel> FindFields(System.Predicate<IFieldModel> predicate)
        {
            // FindAll returns a new list in GameFields order, so callers can change it without
            // touching the board's list.
            return model.GameFields.FindAll(predicate);
        }

        public bool HasStatus(IFieldModel field, CarStateTypes status)
        {
            // A field with null States has no status.
            return field.States != null && field.States.IndexOf(status) >= 0;
        }

        public bool IsMatchThree(Point point)
        {
            IFieldModel field = this.model.GetField(point.x, point.y);
            if (field == null)
                return false;
            // The six tests cover the point at either end or in the middle of a line of three,
            // along x and along y.
            return field.IsTypeOf(FIELDS.Car) && !this.HasStatus(field, CarStateTypes.SLEEP) 
            && !this.HasStatus(field, CarStateTypes.TARPAULIN) && (this.isLeftThree(point, field.Id)
            || this.isRightThree( point, field.Id ) || this.isDownThree(point, field.Id) || this.isUpThree(point, field.Id) ||
            this.isCenterHorizontalThree(point, field.Id) || this.isCenterVerticalThree(point, field.Id));
        }

        public List<List<IFieldModel>> FindMatches()
        {
            List<List<IFieldModel>> matches = new List<List<IFieldModel>>();

            List<IFieldModel> matched = new List<IFieldModel>();

            foreach (IFieldModel field in model.GameFields)
            {
                // The GetField check skips fields whose own position no longer resolves to a
                // field.
                if (field.IsTypeOf(FIELDS.Car) && !HasStatus(field, CarStateTypes.SLEEP) && !HasStatus(field,CarStateTypes.TARPAULIN) &&
                    model.GetField(field.Position.x, field.Position.y) != null)
                {
                    // A field starts a horizontal run only when the cell at x-1 holds no matchable
                    // car with its id, so each run is collected once. With matching cars at (2,5),
                    // (3,5) and (4,5), only (2,5) starts, and fillMatch adds the other two. A run
                    // of four likewise becomes one list of four.
                    if (isFirstHorizontal(field))
                    {
                        matched.Add(field);

                        fillMatch(matched, field, new Point(1, 0));
                        // matched is reused. A kept run is handed over and replaced by a new list,
                        // and a short one is just cleared.
                        matched = addMatchIfMinExceededClearOtherwise(matches, matched);
                    }

                    // Vertical runs are collected separately, so a car in both a row and a column
                    // of three appears in two lists.
                    if (isFirstVertical(field))
                    {
                        matched.Add(field);

                        fillMatch(matched, field, new Point(0, 1));
                        matched = addMatchIfMinExceededClearOtherwise(matches, matched);
                    }
                }
            }

            return matches;
        }

        private List<IFieldModel> addMatchIfMinExceededClearOtherwise(List<List<IFieldModel>> matches, List<IFieldModel> match)
        {
            if (match.Count >= FinderModule.MIN_MATCH)
            {
                matches.Add(match);
                match = new List<IFieldModel>();
            }
            else
            {
                match.Clear();
            }
            return match;
        }

        private bool isFirstVertical(IFieldModel field)
        {
            return !this.isSameCarAndMatchable(field.Position.x, field.Position.y - 1, field.Id);
        }

        private bool isFirstHorizontal(IFieldModel field)
        {
            return !this.isSameCarAndMatchable(field.Position.x - 1, field.Position.y, field.Id);
        }

        /// <summary>
        /// Recurses one cell per step along offset until the next cell breaks the run.
        /// </summary>
        private void fillMatch(List<IFieldModel> matchedFields, IFieldModel field, Point offset)
        {
            int x = field.Position.x + offset.x;
            int y = field.Position.y + offset.y;

            if (this.isSameCarAndMatchable(x, y, field.Id))
            {
                IFieldModel addedField = model.GetField(x, y);
                matchedFields.Add(addedField);
                fillMatch(matchedFields, addedField, offset);
            }
        }

        /// <summary>
        /// The point is the middle of a vertical three, with matching cars at y-1 and y+1.
        /// </summary>
        private bool isCenterVerticalThree(Point point, int id)
        {
            return this.isSameCarAndMatchable(point.x, point.y - 1, id) && this.isSameCarAndMatchable(point.x, point.y + 1, id);
        }

        private bool isCenterHorizontalThree(Point point, int id)
        {
            return this.isSameCarAndMatchable(point.x - 1, point.y, id) && this.isSameCarAndMatchable(point.x + 1, point.y, id);
        }

        private bool isUpThree(Point point, int id)
        {
            return this.isSameCarAndMatchable(point.x, point.y + 1, id) && (this.isSameCarAndMatchable(point.x, point.y + 2, id) || this.isSameCarAndMatchable(point.x, point.y - 1, id));
        }

        /// <summary>
        /// The point is the high-x end of a line, with matching cars at x-1 and x-2.
        /// </summary>
        private bool isLeftThree(Point point, int id)
        {
            return this.isSameCarAndMatchable( point.x - 1, point.y, id ) && this.isSameCarAndMatchable( point.x - 2, point.y, id );
        }

        private bool isRightThree(Point point, int id)
        {
            return this.isSameCarAndMatchable( point.x + 1, point.y, id ) && this.isSameCarAndMatchable( point.x + 2, point.y, id );
        }

        private bool isDownThree(Point point, int id)
        {
            return this.isSameCarAndMatchable(point.x, point.y - 1, id) && this.isSameCarAndMatchable( point.x, point.y - 2, id );
        }
        
        private bool isSameCarAndMatchable( int x, int y, int id )
        {
            IFieldModel field = this.model.GetField(x, y);
            // isSameCar runs first and rules out null fields, other types and different ids before
            // the state checks.
            return this.isSameCar( field, id ) && field != null && !this.HasStatus(field, CarStateTypes.SLEEP) 
                && !this.HasStatus( field, CarStateTypes.TARPAULIN );
        }
        
        private bool isSameCar(IFieldModel field, int id)
        {
            return field != null && field.IsTypeOf(FIELDS.Car) && field.Id == id;
        }
    }
}
