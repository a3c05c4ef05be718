/*
 * Awake turns the direct children into a row-and-column array once; every later query reads only
 * that array. Positions are found by a reference search, which the direction helpers build on,
 * returning default off the grid's edge. grid is null until Awake runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EduUtils.Common;
using EduUtils.Events;
using UnityEngine;

namespace EduUtils.GameUtil
{
    /// <summary>
    /// A rows x cols grid built in Awake from the object's direct children, row-major (row 0 is the top):
    /// child i * cols + j becomes cell [i][j].
    /// </summary>
    public class GridRepGenereic<TCell, TArray> : MonoBehaviour, IEnumerable
        where TArray : MultiDimensionalArray<TCell>
    {
        public int rows;
        public int cols;

        protected TArray[] grid;

        /// <summary>
        /// rows and cols are read only here; changing them afterwards does not resize the grid.
        /// </summary>
        protected virtual void Awake()
        {
            grid = new TArray[rows];
            for (int i = 0; i < rows; i++)
            {
                // Activator needs TArray to have a public constructor taking one int, as
                // GameObjectArray does.
                grid[i] = (TArray)Activator.CreateInstance(typeof(TArray), cols);
                for (int j = 0; j < cols; j++)
                {
                    // With cols = 15, child 17 lands in row 1, column 2, since 1 * 15 + 2 = 17.
                    int index = i * cols + j;
                    // Fewer children than rows * cols leave the last cells default; children past
                    // that count are ignored.
                    if (index < transform.childCount)
                    {
                        grid[i][j] = GameObjectExtensions.Find<TCell>(transform.GetChild(index).gameObject);
                    }
                }
            }
        }

        public TArray this[int row]
        {
            get { return grid[row]; }
        }

        /// <summary>
        /// Yields every cell, empty ones included, row by row from the left.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < grid.Length; i++)
            {
                for (int j = 0; j < grid[i].Length; j++)
                {
                    yield return grid[i][j];
                }
            }
        }

        /// <summary>The row (x) and column (y) of a cell, or null when it is not in the grid.</summary>
        public GridPoint getPositionOfDirectChild(TCell cell)
        {
            // Returning early keeps a null argument from matching an empty cell.
            if (cell == null)
            {
                return null;
            }
            for (int i = 0; i < grid.Length; i++)
            {
                for (int j = 0; j < grid[i].Length; j++)
                {
                    // The search is linear over every cell, and the first match in row-major order
                    // wins.
                    if (ReferenceEquals(grid[i][j], cell))
                    {
                        return new GridPoint(i, j);
                    }
                }
            }
            return null;
        }

        /// <summary>The positions next to p that lie in the grid, in row-major order; diagonals only when asked.</summary>
        public GridPoint[] getNeighbors(GridPoint p, bool includeDiagonal = false)
        {
            List<GridPoint> result = new List<GridPoint>();
            if (p == null)
            {
                return result.ToArray();
            }
            // dx steps rows and dy columns; for (0, 0) in a 3 x 3 grid without diagonals the
            // result is (0, 1) then (1, 0).
            for (int dx = -1; dx <= 1; dx++)
            {
                for (int dy = -1; dy <= 1; dy++)
                {
                    bool self = dx == 0 && dy == 0;
                    bool diagonal = dx != 0 && dy != 0;
                    if (!self && (includeDiagonal || !diagonal) && IsInside(p.x + dx, p.y + dy))
                    {
                        result.Add(new GridPoint(p.x + dx, p.y + dy));
                    }
                }
            }
            return result.ToArray();
        }

        public TCell[] getChildren(GridPoint[] points)
        {
            TCell[] cells = new TCell[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                // A point off the grid leaves default in its slot, so the result always has
                // points.Length entries.
                cells[i] = CellAt(points[i].x, points[i].y);
            }
            return cells;
        }

        public TCell getBelow(GridPoint p)
        {
            // Below is row + 1 because row 0 is the top; on the bottom row this gives default.
            return p == null ? default(TCell) : CellAt(p.x + 1, p.y);
        }

        public TCell getAbove(GridPoint p)
        {
            return p == null ? default(TCell) : CellAt(p.x - 1, p.y);
        }

        public TCell getToLeft(GridPoint p)
        {
            return p == null ? default(TCell) : CellAt(p.x, p.y - 1);
        }

        public TCell getToRight(GridPoint p)
        {
            return p == null ? default(TCell) : CellAt(p.x, p.y + 1);
        }

        /// <summary>
        /// A cell outside the grid has a null position, so these overloads give default for it.
        /// </summary>
        public TCell getBelow(TCell cell)
        {
            return getBelow(getPositionOfDirectChild(cell));
        }

        public TCell getAbove(TCell cell)
        {
            return getAbove(getPositionOfDirectChild(cell));
        }

        public TCell getToLeft(TCell cell)
        {
            return getToLeft(getPositionOfDirectChild(cell));
        }

        public TCell getToRight(TCell cell)
        {
            return getToRight(getPositionOfDirectChild(cell));
        }

        private bool IsInside(int row, int col)
        {
            return row >= 0 && row < grid.Length && col >= 0 && col < grid[row].Length;
        }

        // The cell at [row][col], or null outside the grid.
        private TCell CellAt(int row, int col)
        {
            return IsInside(row, col) ? grid[row][col] : default(TCell);
        }
    }
}
