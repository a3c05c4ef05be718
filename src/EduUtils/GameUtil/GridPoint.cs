/*
 * Two points with the same row and column count as equal under ==, != and Equals and hash the
 * same, so they can serve as dictionary keys and in list searches.
 */
using System;

namespace EduUtils.GameUtil
{
    /// <summary>A cell position in a grid: x is the row (0 at the top), y the column; compared by value.</summary>
    [Serializable]
    public class GridPoint
    {
        public int x;
        public int y;

        public GridPoint(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// Gives the offset between cells: (3, 2) - (1, 2) is (2, 0), two rows down.
        /// </summary>
        public static GridPoint operator -(GridPoint a, GridPoint b)
        {
            return new GridPoint(a.x - b.x, a.y - b.y);
        }

        public static bool operator ==(GridPoint a, GridPoint b)
        {
            if (ReferenceEquals(a, b))
            {
                return true;
            }
            // Both-null was caught above, so here exactly one side is null.
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
            {
                return false;
            }
            return a.x == b.x && a.y == b.y;
        }

        public static bool operator !=(GridPoint a, GridPoint b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return this == (obj as GridPoint);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(x, y);
        }

        public override string ToString()
        {
            return "(" + x + ", " + y + ")";
        }
    }
}
