/*
 * Precomputes once, at construction, which cells count as out of bounds: empty cells (no tile or a
 * blocked tile) that reach the board edge through other such cells. TraverseAndFillSpiral walks
 * the grid in a spiral from (0,0) inward and marks a cell when a neighbour is already outside. It
 * defers empty cells that have no outside neighbour yet, and CheckEmptyAfterMiddleCase resolves
 * them afterwards. IsOutOfBounds answers from this grid and treats any position off the board as
 * outside.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.Model;
using Point = Welnevan.Controller.Utils.Point;

namespace Welnevan.Controller.Services.Game.Controller
{
    public class BoundsModule : IBoundsModule
    {
        private readonly IBoardModel Model;
        private readonly bool[,] OutOfBounds;

        public BoundsModule(IBoardModel boardModel)
        {
            this.Model = boardModel;
            OutOfBounds = CreateArray();
        }

        public bool IsOutOfBounds(Point point)
        {
            if (point.x < 0 || point.x >= Model.Dimension.x || point.y < 0 || point.y >= Model.Dimension.y)
                return true;

            return OutOfBounds[point.x, point.y];
        }

        private bool[,] CreateArray()
        {
            bool[,] array = new bool[Model.Dimension.x, Model.Dimension.y];
            TraverseAndFillSpiral(array);
            return array;
        }

        private void TraverseAndFillSpiral(bool[,] array)
        {
            int[,] directions = {{0, 1}, {1, 0}, {0, -1}, {-1, 0}};
            int currentDirection = 0;
            int x = 0;
            int y = 0;
            List<Point> checkAgain = new List<Point>();
            // Runs exactly width*height steps, one for each cell the spiral visits. The move
            // computed after the last step is never used.
            for (int i = 0; i < (array.GetLength(0) * array.GetLength(1)); i++)
            {
                if (IsAnyNeighbourEmpty(array, x, y))
                {
                    // A cell next to the outside takes its own emptiness, so a filled edge cell
                    // stays false and stops the spread.
                    array[x, y] = IsEmpty(x, y);
                }
                else if (IsEmpty(x, y))
                {
                    checkAgain.Add(new Point(x,y));
                }

                if (ShouldTurn(x, y, array.GetLength(1), array.GetLength(0)))
                {
                    currentDirection = (currentDirection + 1) % 4;
                }

                x = x + directions[currentDirection, 0];
                y = y + directions[currentDirection, 1];
            }

            CheckEmptyAfterMiddleCase(array, checkAgain);
        }

        private void CheckEmptyAfterMiddleCase(bool[,] array, List<Point> checkAgain)
        {
            // Repeats sweeps until a pass marks nothing, so chains of deferred cells that reach
            // the outside only through each other are all resolved. Cells that are never reached
            // stay false.
            int currentCount;
            do
            {
                currentCount = checkAgain.Count;
                for (int i = checkAgain.Count - 1; i >= 0; i--)
                {
                    if (IsAnyNeighbourEmpty(array, checkAgain[i].x, checkAgain[i].y))
                    {
                        array[checkAgain[i].x, checkAgain[i].y] = true;
                        checkAgain.RemoveAt(i);
                    }
                }
            } while (currentCount != checkAgain.Count);
        }

        private bool IsAnyNeighbourEmpty(bool[,] array, int x, int y)
        {
            return IsNeighbourEmpty(array, x - 1, y) || IsNeighbourEmpty(array, x, y - 1) ||
                   IsNeighbourEmpty(array, x + 1, y) || IsNeighbourEmpty(array, x, y + 1);
        }

        private bool IsNeighbourEmpty(bool[,] array, int x, int y)
        {
            if (x < 0 || x >= Model.Dimension.x || y < 0 || y >= Model.Dimension.y)
                return true;

            return array[x, y];
        }

        private bool IsEmpty(int x, int y)
        {
            ITileModel tile = Model.GetTile(x, y);
            return tile == null || tile.IsBlocked;
        }

        /// <summary>
        /// Mirrors x and y into the nearest corner quadrant and turns on its diagonal. In the
        /// starting quadrant, flag shifts x by one so the walk turns one cell early instead of
        /// re-entering the start. On a 4x4 board the turns fall at (0,3), (3,3) and (3,0), then at
        /// (1,0) rather than (0,0).
        /// </summary>
        private bool ShouldTurn(int x, int y, int height, int width)
        {
            int flag = 1;
            if (x > width - 1 - x)
            {
                x = width - 1 - x;
                flag = 0;
            }

            if (y >= height - 1 - y)
            {
                y = height - 1 - y;
                flag = 0;
            }

            x -= flag;
            return x == y;
        }
    }
}
