using System;

namespace Welnevan.Controller.Utils
{
    /// <summary>
    /// An integer position: a tile of the board (column x, row y) or a small offset.
    /// A value type with Unity-style lower-case fields; equal points are equal keys in
    /// dictionaries and hash sets. In JSON (board tutorials) it reads and writes as {"x":0,"y":0}.
    /// </summary>
    [Serializable]
    public struct Point : IEquatable<Point>
    {
        public int x;
        public int y;

        public Point(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// Mutates in place. On a copy taken from a list indexer or a property, the original stays
        /// unchanged.
        /// </summary>
        public void Set(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>x + y; with the difference of two points this is the signed step between them.</summary>
        public int Sum()
        {
            return x + y;
        }

        /// <summary>
        /// Component-wise difference, e.g. (3, 5) - (1, 2) = (2, 3).
        /// </summary>
        public static Point operator -(Point a, Point b)
        {
            return new Point(a.x - b.x, a.y - b.y);
        }

        public static bool operator ==(Point a, Point b)
        {
            return a.x == b.x && a.y == b.y;
        }

        public static bool operator !=(Point a, Point b)
        {
            return !(a == b);
        }

        public bool Equals(Point other)
        {
            return x == other.x && y == other.y;
        }

        public override bool Equals(object obj)
        {
            // Only a boxed Point can be equal; null or any other type gives false.
            return obj is Point && Equals((Point) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // 397 is an odd prime that spreads x before y is mixed in. Unchecked lets large
                // coordinates wrap instead of throwing in a checked build.
                return (x * 397) ^ y;
            }
        }

        public override string ToString()
        {
            return "(" + x + ", " + y + ")";
        }
    }
}
