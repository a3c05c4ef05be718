/*
 * Binds MultiDimensionalArray to ResourceCell as a non-generic Serializable type and passes size
 * through.
 */
using EduUtils.Common;
using System;

[Serializable]
public class ResourceCellArray : MultiDimensionalArray<ResourceCell>
{
	public ResourceCellArray(int size) : base(size)
	{

	}

}
