/*
 * Holds one minefield square: whether it has a bomb, is the exit or is the spawn, its grid
 * position, and the character or placed flag on it. Each of these objects is parented to the cell
 * at its centre.
 */
using EduUtils.Events;
using EduUtils.GameUtil;
using UnityEngine;

public class MinefieldCell : MonoBehaviour
{

    public bool hasBomb;

    public bool isExit;

    public bool isSpawn;

    [ReadOnly]
    public GameObject character;

    [ReadOnly]
    public GridPoint position;

    [ReadOnly]
    public GameObject flag;

    /// <summary>
    /// Index of the palette flag this placed flag came from, so that taking the flag back can show
    /// that palette flag again.
    /// </summary>
    [ReadOnly]
    public int originalFlagIndex;

    public bool hasFlag
    {
        get
        {
            return flag != null;
        }
    }

    public void setCharacter(GameObject mouseChar)
    {
        character = mouseChar;
        character.transform.parent = transform;
        character.transform.localPosition = Vector3.zero;
    }

    public void addFlag(GameObject flag, int originalFlagIndex)
    {
        this.flag = flag;
        this.originalFlagIndex = originalFlagIndex;
        flag.transform.parent = transform;
        flag.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Destroys the flag object without clearing the field. hasFlag then reads false, because
    /// Unity's == null is true for a destroyed object.
    /// </summary>
    public void removeFlag()
    {
        if (flag != null)
        {
            Destroy(flag);
        }
    }

}
