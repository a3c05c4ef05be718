using System;
using EduUtils.Common;
using UnityEngine;

namespace EduUtils.GameUtil
{
    /// <summary>A grid whose cells are the plain child GameObjects.</summary>
    public class GridRep : GridRepGenereic<GameObject, GameObjectArray>
    {
        /// <summary>The number of rows.</summary>
        public int Length
        {
            get { return grid.Length; }
        }
    }

    /// <summary>One row of a GridRep.</summary>
    [Serializable]
    public class GameObjectArray : MultiDimensionalArray<GameObject>
    {
        public GameObjectArray(int size) : base(size)
        {
        }
    }
}
