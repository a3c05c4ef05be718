/*
 * Stores the grid row (xCoord) and column (yCoord) of a placed object.
 */
using UnityEngine;

public class BrickController : MonoBehaviour
{
    public int xCoord;
    public int yCoord;
}
