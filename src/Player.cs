using EduUtils.GameUtil;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public abstract class Player
{
    /// <summary>
    /// Gets the players game identifier, usualy player0 and player1
    /// </summary>
    /// <value>The player tag.</value>
    public string PlayerTag { get { return playerTag; } }
    public ConnectFour gameControler;
    public event UnityAction<Player, GridPoint> MoveDone;
    string playerTag;
    GridPoint lastMove;

    public Player(string playerTag, ConnectFour gameControler)
    {
        this.gameControler = gameControler;
        this.playerTag = playerTag;
    }
    /// <summary>
    /// Request to make a move on the given colIndex
    /// </summary>
    /// <param name="colIndex"></param>
    /// <returns>Returns a bool weither the request is vaild</returns>
    public virtual bool Move(int colIndex, Jeton piecePrefab)
    {
        Debug.Log("colIndex: " + colIndex);
        if (!gameControler.grid.HasEmptyCell(colIndex))
        {
            Debug.Log("Illigal move! (" + colIndex + ")");
            return false;
        }

        Cell[] col = gameControler.grid.GetCol(colIndex);

        int row = -1;
        // Stops at the first occupied cell, so row ends as the last empty cell above it.
        for (int i = 0; i < col.Length; i++)
        {
            if (col[i].Attached != null)
                break;
            row = i;
        }

        if (row == -1)
        {
            Debug.Log("Something went wrong!");
            return false;
        }

        // The token is spawned 1.5 units above the top cell, then moved into place.
        Vector3 pos = col[0].transform.position;
        pos.y += 1.5f;
        Jeton actual = GameObject.Instantiate(piecePrefab, pos, Quaternion.identity);
        actual.owner = this;
        gameControler.StartCoroutine(doMove(actual, row, colIndex));
        return true;
    }

    protected abstract void moveDone();


    /// <summary>
    /// Notifies the player that now there turn with the last moved position
    /// </summary>
    /// <param name="prevPlayerMove"></param>
    public abstract void NotifyTurn(GridPoint prevPlayerMove = null);

    IEnumerator doMove(Jeton piece, int row, int col)
    {
        // PutCandy returns the drop duration; moveDone waits that long so the token lands before
        // the next turn.
        float delta = gameControler.grid[row][col].PutCandy(piece);
        lastMove = new GridPoint(row, col);
        yield return new WaitForSeconds(delta);
        moveDone();
    }

    protected void dispatchMoveDoneEvent()
    {
        if (MoveDone != null)
        {
            MoveDone(this, lastMove);
        }
    }
}
