using System;
using EduUtils.GameUtil;
using UnityEngine;

public class CellGrid: GridRepGenereic<Cell, MultiDimensionalCellArray>
{
    protected override void Awake()
    {
        base.Awake();

        for (int i = 0; i < rows; i++)
        {
            for (int j = 0; j < cols; j++)
            {
                // Each cell stores its own row and column, filled once the base class has built
                // the grid.
                grid[i][j].position = new GridPoint(i, j);
            }
        }
    }

    //return specific col form cell grid
    public Cell[] GetCol(int col)
    {
        // Columns run from 0 to cols - 1, so col == cols throws too.
        if (col >= this.cols)
            throw new System.ArgumentException("Givan argument bigger than total number of cols!");

        Cell[] cells = new Cell[rows];

        for (int i = 0; i < rows; i++)
        {
            cells[i] = this.grid[i][col];
        }

        return cells;
    }

    //if there is an empty cell in col
    public bool HasEmptyCell(int col)
    {
        Cell[] selectedCols = GetCol(col);
        foreach (var cell in selectedCols)
        {
            if (cell.isEmpty)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Landing row for a drop: one above the topmost filled cell, or -1 when the column is full.
    /// </summary>
    public int GetRowIndex(int col)
	{
		for (int i = 0; i < rows; i++)
		{
			if (!this[i][col].isEmpty)
			{
				return i - 1;
			}
		}

		return rows - 1;
	}
}
