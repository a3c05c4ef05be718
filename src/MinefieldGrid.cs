/*
 * A grid of MinefieldCell built on GridRepGenereic. After the base Awake has filled grid, it
 * stamps each cell with its row and column as a GridPoint.
 */
using EduUtils.GameUtil;
using UnityEngine;

public class MinefieldGrid : GridRepGenereic<MinefieldCell, MinefieldArray>
{

    protected override void Awake()
    {
        base.Awake();
        for (int i = 0; i < grid.Length; i++)
        {
            for (int j = 0; j < grid[i].Length; j++)
            {
                grid[i][j].position = new GridPoint(i, j);
            }
        }
    }
}
