/*
 * Marks a board column by index and holds its highlight object.
 */
using UnityEngine;

public class ColIndicator : MonoBehaviour
{
	public GameObject highlight;
	public int colIndex;
}
