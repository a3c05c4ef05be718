using System;

namespace EduUtils.Common
{
    /// <summary>One row of a grid: a fixed-length array that Unity can serialize through a concrete subclass.</summary>
    [Serializable]
    public class MultiDimensionalArray<T>
    {
        // Public so that Instantiate copies the row and remaps its cells into the clone.
        public T[] elements;

        public MultiDimensionalArray(int size)
        {
            elements = new T[size];
        }

        public T this[int index]
        {
            get { return elements[index]; }
            set { elements[index] = value; }
        }

        public int Length
        {
            get { return elements.Length; }
        }
    }
}
