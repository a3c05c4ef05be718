/*
 * Lets a person choose a column with the mouse. The constructor attaches a mouse event component
 * to each column indicator. Hovering highlights one indicator, and a press during this player's
 * turn calls Player.Move. NotifyTurn shows the indicators and allows one click; once the token
 * lands, moveDone hides them and raises MoveDone.
 */
using EduUtils.Events;
using EduUtils.GameUtil;
using UnityEngine;

public class HumanPlayer : Player
{

    /// <summary>
    /// True only between NotifyTurn and an accepted Move. A click on a full column leaves it true,
    /// so another column can be tried.
    /// </summary>
    private bool canClick;
    private ColIndicator[] indicators;
    private Jeton piecePrefab;
    public HumanPlayer(string playerTag, ConnectFour gameControler, Jeton piecePrefab, ColIndicator[] indicators) : base(playerTag, gameControler)
    {
        this.indicators = indicators;
        this.piecePrefab = piecePrefab;
        foreach (ColIndicator item in indicators)
        {
            item.gameObject.AddComponent<ColIndicatorMouseEvent>().MouseEvent += HumanPlayer_MouseEvent;
        }
    }

    void HumanPlayer_MouseEvent(ColIndicator target, MouseEventType type)
    {
        if (type == MouseEventType.ENTER)
        {
            foreach (var item in indicators)
            {
                item.highlight.SetActive(false);
            }

            target.highlight.SetActive(true);
        }
        if (type == MouseEventType.EXIT)
        {

            foreach (var item in indicators)
            {
                item.highlight.SetActive(false);
            }
        }

        if (type == MouseEventType.DOWN && canClick)
        {
            if (Move(target.colIndex, piecePrefab))
                canClick = false; //to not let the human spam clicks
        }

    }

    protected override void moveDone()
    {
        foreach (var item in indicators)
        {
            item.highlight.SetActive(false);
        }
        foreach (var item in indicators)
        {
            item.gameObject.SetActive(false);
        }
        dispatchMoveDoneEvent();
    }

    public override void NotifyTurn(GridPoint prevPlayerMove = null)
    {
        foreach (var item in indicators)
        {
            item.gameObject.SetActive(true);
        }

        canClick = true;
    }

}
