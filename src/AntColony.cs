/*
 * One colony in the hop row. It shows a number through an ObjectSequence and a sign, and hides
 * both on every frame while hasBunny is set. It also gives the bunny's landing point and the
 * colony's index in the row.
 */
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;

public class AntColony : MonoBehaviour
{

    public ObjectSequence numberSequeunce;

    public Animator antAnimator;

    public Transform jumpTarget;

    public GameObject sign;

    public int positionInRow;

    public bool hasBunny;

    /// <summary>
    /// BunnyHopGame passes the shown number minus one, since child indexes start at zero.
    /// </summary>
    public void setNumber(int number)
    {
        numberSequeunce.setCurrentChildIndex(number);
    }

    void Update()
    {
        if (hasBunny)
        {
            sign.SetActive(false);
            numberSequeunce.CurrentChild.SetActive(false);
            return;
        }
        sign.SetActive(true);
        numberSequeunce.CurrentChild.SetActive(true);
    }

}
