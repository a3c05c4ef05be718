/*
 * Serializable MultiDimensionalArray of MinefieldCell, built from one size, that serves as
 * MinefieldGrid's storage.
 */
using EduUtils.Common;
using UnityEngine;


    [System.Serializable]
    public class MinefieldArray : MultiDimensionalArray<MinefieldCell>  {

        public MinefieldArray(int size): base(size)
        {
        }

    }
