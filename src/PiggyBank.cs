/*
 * Shows a count as symbols: the first Count entries of synbols are active and the rest are hidden.
 * Setting Count redraws at once, and Start draws the serialized starting value. BankNote only
 * carries an integer value.
 */
using UnityEngine;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils;

public class BankNote : MonoBehaviour
{
    public int value;
}

public class PiggyBank : MonoBehaviour
{
    [SerializeField]
    private int currentCount = 5;
    
    public int Count
    {
        get { return currentCount; }
        set {
            currentCount = value;
            renderCount();
        }
    }

    public BankNote notePrefab;
    public int value;
    public GameObject[] synbols;
    public Animator piggyAnimator;

    public void Start()
    {
        renderCount();
    }

    public void renderCount() {
        for(int i = 0; i < synbols.Length; i++) {
            // A count at or above the array length shows every symbol. A count of zero or below
            // hides them all.
            if(i < currentCount) {
                synbols[i].SetActive(true);
            }
            else {
                synbols[i].SetActive(false);
            }
        }
    }
}
