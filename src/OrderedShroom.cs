/*
 * Shows one chosen mushroom variant and reveals the digit set in Init once that variant's grow
 * tween reports done.
 */
using UnityEngine;
using EduUtils.Visual;

public class OrderedShroom : MonoBehaviour
{
    public TweenCallbackHelper[] shrooms;
    public ObjectSequence digits;
    public GameObject highlight;

    public void Init(int shroomIndex, int digit)
    {
        shrooms[shroomIndex].gameObject.SetActive(true);
        shrooms[shroomIndex].TweenEventTarget += shroomGrowDone;

        // The digit is stored as the child index of digits, which the game later reads back as the
        // mushroom's value.
        digits.setCurrentChildIndex(digit);
    }

    void shroomGrowDone(TweenCallbackHelper argumeny)
    {
        digits.gameObject.SetActive(true);
    }
}
