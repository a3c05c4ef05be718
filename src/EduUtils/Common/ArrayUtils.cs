namespace EduUtils.Common
{
    /// <summary>Small helpers for arrays: shuffling and printing.</summary>
    public static class ArrayUtils
    {
        /// <summary>Shuffles the array in place (Fisher-Yates with UnityEngine.Random).</summary>
        public static void randomize<T>(ref T[] array)
        {
            for (int i = array.Length - 1; i > 0; i--)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                T temp = array[i];
                array[i] = array[j];
                array[j] = temp;
            }
        }

        /// <summary>The elements as "[a, b, c]".</summary>
        public static string ArrayToString<T>(T[] array)
        {
            return "[" + string.Join(", ", array) + "]";
        }
    }
}
