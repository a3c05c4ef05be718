/*
 * Binds MultiDimensionalArray to Cell as a non-generic Serializable type and passes size through.
 */
using EduUtils.Common;
using System;

[Serializable]
public class MultiDimensionalCellArray : MultiDimensionalArray<Cell>
{
    public MultiDimensionalCellArray(int size) : base(size)
    {

    }
}
