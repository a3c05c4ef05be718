/*
 * Shows both colour choices. On the first press of either one, it sets humanColor on the game,
 * removes both selectors and itself, and enables the game component.
 */
using EduUtils.Events;
using UnityEngine;

public class PlayerColorSelector : MonoBehaviour
{
    public GameObject blueSelector;
    public GameObject redSelector;
    public ConnectFour gameControler;
    void Start()
    {
        blueSelector.SetActive(true);
        redSelector.SetActive(true);
        blueSelector.AddComponent<MouseEventSystem>().MouseEvent += selectorClick;
        redSelector.AddComponent<MouseEventSystem>().MouseEvent += selectorClick;
    }

    void selectorClick(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.DOWN)
        {
            gameControler.humanColor = target == blueSelector ? ConnectFour.PlayerColor.BLUE : ConnectFour.PlayerColor.RED;
            Destroy(blueSelector);
            Destroy(redSelector);
            // Unity runs Start when the component is first enabled, so humanColor must already be
            // set at this point.
            gameControler.enabled = true;
            Destroy(this);
        }
    }
}
