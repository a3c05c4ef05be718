using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;

/// <summary>
/// Gives each season's buttons a random picture, drawn without repeats.
/// </summary>
public class MonthCoverLevel : MonoBehaviour
{
    public ObjectSequence[] buttons;

    private Randomizer buttonRandom;

    private void Start()
    {
        // The first button's children define the pool, so all buttons must have the same number of
        // children.
        this.buttonRandom = new Randomizer(buttons[0].children);

        // As the number of images for each level is the same
        foreach (var bo in buttons)
        {
            bo.setCurrentChildIndex(this.buttonRandom.getRandom(false));
        }
    }
}
