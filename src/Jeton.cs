/*
 * A board token. ownerName gives the owning player's tag, which the win checks compare.
 */
using UnityEngine;

public class Jeton : MonoBehaviour
{
    public Player owner;
    public string ownerName { get { return owner.PlayerTag; } }
}
