/*
 * Tracks a train's progress along a list of path points and its heading. GetNextPoint advances the
 * index and records the point left behind as PreviousPosition. UpdateDirection derives the new
 * heading from the rail tile at the current point. AddPoint appends points to the same list beyond
 * the found path and counts them.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.Model.Core;
using Welnevan.Controller.Utils;
using Welnevan.Model;

namespace Welnevan.Controller.Services.Game.Controller.Move
{
    public class TrainMovement : ITrainMovement
    {
        private readonly IBoardModel Model;
        private readonly List<Point> Path;
        private Point previousPosition;
        private int direction;
        private int pathPosition;

        public TrainMovement(IBoardModel model, Point startPosition, List<Point> path, int direction)
        {
            Model = model;
            Path = path;
            previousPosition = startPosition;
            PreviousDirection = direction;
            this.direction = direction;
        }

        public int CurrentDirection { get { return direction; } }
        public Point PreviousPosition { get { return previousPosition; } }
        public int PreviousDirection { get; set; }
        public int AddedPoints { get; private set; }

        /// <summary>
        /// Call this only when HasNextPoint is true, or the index runs past the list. For path [A,
        /// B, C], the first call sets PreviousPosition to A and returns B; the second sets it to B
        /// and returns C, after which HasNextPoint is false.
        /// </summary>
        public Point GetNextPoint()
        {
            previousPosition = Path[pathPosition];
            return Path[++pathPosition];
        }

        public void AddPoint(Point point)
        {
            Path.Add(point);
            // The count lets the escape logic tell how far the train has gone past its original
            // path.
            AddedPoints++;
        }

        public void UpdateDirection()
        {
            PreviousDirection = direction;
            // Reads the tile at the point last returned by GetNextPoint.
            direction = RailDirectionUtils.normal((RailDirection)Model.GetTile(Path[pathPosition].x, Path[pathPosition].y).Target, (Direction)direction);
        }

        public bool HasNextPoint()
        {
            return Path.Count > pathPosition + 1;
        }
    }
}
