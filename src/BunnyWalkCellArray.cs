/*
 * Serializable array of bunny-walk cells; the size goes to the base constructor.
 */
using EduUtils.Common;
using UnityEngine;

[System.Serializable]
public class BunnyWalkCellArray : MultiDimensionalArray<BunnyWalkCell>
{
    public BunnyWalkCellArray(int size) : base(size)
    {
    }
}
