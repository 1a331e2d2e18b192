/*
 * Visits every cell of a grid once in an inward spiral starting at (0,0), and hands each cell to
 * the subclass through AddToStack. It steps along +y, +x, -y, -x in turn, rotating when ShouldTurn
 * says so.
 */
using Welnevan.Controller.Utils;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame
{
    public abstract class AbstractSpiral
    {
        protected abstract void AddToStack(int x, int y);

        protected void FillStacks(Point dimension)
        {
            int[,] directions = new[,] {{0, 1}, {1, 0}, {0, -1}, {-1, 0}};
            int length = dimension.x * dimension.y;
            int direction = 0;
            int x = 0, y = 0;
            for (int i = 0; i < length; i++)
            {
                AddToStack(x, y);
                if (ShouldTurn(x, y, dimension))
                {
                    direction = (direction + 1) % 4;
                }
                x += directions[direction, 0];
                y += directions[direction, 1];
            }
        }

        /// <summary>
        /// Folds x and y into distances from the nearest edge and turns when they are equal. In the
        /// upper-left quadrant x is first reduced by one, so the walk turns inward one cell early.
        /// On a 3x3 grid the order is (0,0),(0,1),(0,2),(1,2),(2,2),(2,1),(2,0),(1,0),(1,1). The
        /// turn at (1,0) comes from 1-1 == 0.
        /// </summary>
        private bool ShouldTurn(int x, int y, Point dimension)
        {
            int k = 1;
            if (x > dimension.x - 1 - x)
            {
                x = dimension.x - 1 - x;
                k = 0;
            }
            if (y >= dimension.y - 1 - y)
            {
                y = dimension.y - 1 - y;
                k = 0;
            }
            x -= k;

            return x == y;
        }
    }
}
