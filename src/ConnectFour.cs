/*
 * Runs a human-versus-computer Connect Four match over several rounds and keeps score. Start
 * chooses token prefabs and column indicators from humanColor, builds a HumanPlayer and an
 * AIPlayer, and gives the first turn to the human. After that, each player's MoveDone event calls
 * CheckForWin and, unless isEnd is set, passes the turn to the other player. CheckForWin runs four
 * line checks from every occupied cell, and those checks also record the winning tokens in LastWin
 * for highlightWinners. closeGame updates score counters, lives and sounds, and RestartLevel then
 * clears the board until toAsk rounds are played or the lives run out.
 */
using System.Collections.Generic;
using UnityEngine;
using EduUtils;
using DG.Tweening;
using EduUtils.GameUtil;
using EduUtils.Common;
using EduUtils.Sound;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.Interface;

/// <summary>
/// Main game class
/// </summary>
public class ConnectFour : MainGameScript
{
    /// <summary>
    /// Lives display. closeGame takes one life for each AI win and ends the game through die(0)
    /// when decreaseLifes returns zero.
    /// </summary>
    public LifeHUD lifeHUD;
    /// <summary>
    /// Number of rounds in a game. Start counts the first round in asked, so with 5 the fifth
    /// finished round makes RestartLevel call die(1) instead of starting another.
    /// </summary>
    public int toAsk = 5;
    /// <summary>
    /// Index 0 holds the human's token prefab and index 1 the AI's; Start fills both from
    /// humanColor.
    /// </summary>
    private Jeton[] playerJetonPrefabs = new Jeton[2];
    public AudioClip goodFX;
    public AudioClip badFX;
    public enum PlayerColor
    {
        RED,
        BLUE
    }

    /// <summary>
    /// Tokens in a row needed to win. The check methods overwrite LastWin only when they are called
    /// with this same value.
    /// </summary>
    private int winConditionNumber = 4;
    public ParticleSystemCleaner goodEffectPrefab;

    /// <summary>
    /// Tokens of the most recent check that found a full-length line. Each later success overwrites
    /// it, so after CheckForWin it holds the last line found in the grid's iteration order.
    /// </summary>
    [ReadOnly]
    public List <Jeton> LastWin;

    public Player[] currentPlayers;
    public ColIndicator[] redIndicators;
    public ColIndicator[] blueIndicators;

    /// <summary>
    /// Score counters shown as object sequences. closeGame moves a counter one child forward per
    /// result and stops at the last child; numbers[playerIndex] counts human wins and the other
    /// entry counts AI wins.
    /// </summary>
    public ObjectSequence[] numbers;
    

    public Player player0;
    public Player player1;
    public Jeton bluePiece;
    public Jeton redPiece;
    public CellGrid grid;
    /// <summary>
    /// PlayerColorSelector sets this before it enables this component, so Start reads the chosen
    /// value.
    /// </summary>
    public PlayerColor humanColor;

    /// <summary>
    /// Set when a round ends. While it is true, the MoveDone handlers do not hand over the turn;
    /// RestartLevel clears it.
    /// </summary>
    private bool isEnd;
    /// <summary>
    /// Entry of numbers that belongs to the human: 1 when playing red, 0 when playing blue.
    /// </summary>
    private int playerIndex;
    /// <summary>
    /// Rounds started so far, compared with toAsk in RestartLevel.
    /// </summary>
    private int asked;


    //Sound
    SoundManager sManager;
    SoundClip goodFXClip;
    SoundClip badFXClip;

    void Start()
    {
        // The sound manager is reset before the instance is fetched. Both clips are then
        // registered under the SFX group, and the returned handles are kept for Play.
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip=sManager.addSound(goodFX, "SFX");
        badFXClip=sManager.addSound(badFX, "SFX");


        // Mouse move capture is switched on before the human's column indicators are wired up.
        MouseEventProccessor.Instance.captureMouseMouveEvents = true;
        ColIndicator[] indicators;
        if (humanColor == PlayerColor.RED)
        {
            playerJetonPrefabs[0] = redPiece;
            playerJetonPrefabs[1] = bluePiece;
            indicators = redIndicators;
            playerIndex=1;
        }
        else
        {
            indicators = blueIndicators;
            playerJetonPrefabs[1] = redPiece;
            playerJetonPrefabs[0] = bluePiece;
            playerIndex=0;
        }
        // These tags drive the scoring: Jeton.ownerName returns them, the checks return them as
        // winner names, and closeGame compares them with player0 and player1.
        player0 = new HumanPlayer("player0", this, playerJetonPrefabs[0], indicators);
        player1 = new AIPlayer("player1", this, playerJetonPrefabs[1]);

        // The two handlers alternate turns: each one runs CheckForWin and then notifies the other
        // player.
        player0.MoveDone += humanMoveDone;
        player1.MoveDone += aiMoveDonw;
        // The first round counts toward toAsk here; RestartLevel counts every later round.
        asked++;
        player0.NotifyTurn();
    }

    /// <summary>
    /// Runs after the AI's token has landed. The human gets the next turn only if that move did not
    /// end the round.
    /// </summary>
    void aiMoveDonw(Player arg0, GridPoint arg1)
    {
        CheckForWin();
        if (!isEnd)
            player0.NotifyTurn();
    }

    /// <summary>
    /// Runs once the human's token has finished dropping. The move's grid point is passed on to the
    /// AI's NotifyTurn.
    /// </summary>
    void humanMoveDone(Player player, GridPoint move)
    {
        CheckForWin();
        if (!isEnd)
            player1.NotifyTurn(move);
    }


	/// <summary>
	/// This method checks if there is any winner or draw
	/// </summary>
	void CheckForWin()
    {
        // Counts, for each owner name, how many (cell, direction) checks found a full line. For a
        // single horizontal four, each of its four cells succeeds, giving a count of 4. A vertical
        // four succeeds only from its top cell (lowest row index), because VerticalCheck scans
        // only toward higher rows and Player.Move fills columns from the highest index.
        Dictionary<string, int> winners = new Dictionary<string, int>();
        foreach (Cell item in grid)
        {
            if (!item.isEmpty)
            {
                // Each check starts from the cell's x as row and y as column. It returns the owner
                // name when it finds a full line and an empty string otherwise.
                string result1 = VerticalCheck(grid.getPositionOfDirectChild(item).x, grid.getPositionOfDirectChild(item).y, winConditionNumber, grid);
                string result2 = HorizontalCheck(grid.getPositionOfDirectChild(item).x, grid.getPositionOfDirectChild(item).y, winConditionNumber, grid);
                string result3 = LeftUpDiagonalCheck(grid.getPositionOfDirectChild(item).x, grid.getPositionOfDirectChild(item).y, winConditionNumber, grid);
                string result4 = RightUpDiagonalCheck(grid.getPositionOfDirectChild(item).x, grid.getPositionOfDirectChild(item).y, winConditionNumber, grid);


                List<string> resultsCorrection = new List<string>(new string[] { result1, result2, result3, result4 });

                for (int i = 0; i < resultsCorrection.Count; i++)
                {
                    if (resultsCorrection[i] != "")
                    {
                        if (!winners.ContainsKey(resultsCorrection[i]))
                        {
                            winners[resultsCorrection[i]] = 1;
                        }
                        else
                        {
                            winners[resultsCorrection[i]]++;
                        }
                    }
                }
            }
        }

        // Any entry means at least one line of winConditionNumber tokens exists, and isEnd is set
        // below on every path of this branch.
        if (winners.Count > 0)
        {
            int max = -1;

            // Both names have lines. The loop keeps anyDraw only when both counts are equal, as
            // with {player0: 4, player1: 4}; with 4 and 1 it turns false. Either way this branch
            // only logs and does not call closeGame.
            if (winners.Count > 1)
            {

                bool anyDraw = true;
                foreach (KeyValuePair<string, int> item in winners)
                {
                    if (item.Value != max)
                    {
                        if (max != -1)
                        {
                            anyDraw = false;
                            break;
                        }

                        else
                            max = item.Value;
                    }
                }

                if (anyDraw)
                    Debug.Log("Game was a draw");



            }
            else
            {
                // With a single entry the loop just picks that name. LastWin then holds the tokens
                // of the last line found, and highlightWinners marks them.
                string winName = "";
                foreach (KeyValuePair<string, int> item in winners)
                {
                    if (item.Value > max)
                    {
                        max = item.Value;
                        winName = item.Key;
                    }
                }

                Debug.Log(winName + " won the game!");
                highlightWinners(LastWin);
                
                closeGame(winName);
            }
            isEnd = true;
        }
        else
        {
            // No lines were found, so the round is a draw only when no cell is empty, that is,
            // when the board is full.
            bool isDraw = true;
            foreach (Cell item in grid)
            {
                if (item.isEmpty)
                {
                    isDraw = false;
                    break;
                }
            }

            if(isDraw)
            {
                Debug.Log("Game was a draw");
                closeGame("draw");
                isEnd = true;
            }

            
        }

    }

    /// <summary>
    /// Scores a finished round by the winner string: player0 (human), player1 (AI) or draw. Each
    /// score step moves a counter one child forward with a clamp. For example, with 6 children and
    /// index 5, i becomes 6 and is set back to 5.
    /// </summary>
    void closeGame(string winner)
    {
        
        if (winner == "player0")
        {
            Debug.Log("end level good!");
            sManager.Play(goodFXClip);
            int i = numbers[playerIndex].CurrentChildIndex;
            i++;
            if (i >= numbers[playerIndex].children.Length)
            {
                i = numbers[playerIndex].children.Length - 1;
            }
            numbers[playerIndex].setCurrentChildIndex(i);

            // After a human win, the next round starts from GoodEffectDone when this particle
            // effect reports that it is done, not from a timer.
            ParticleSystemCleaner particle = Instantiate(goodEffectPrefab, Vector3.zero, Quaternion.identity);
            particle.ParticleSystemDone += GoodEffectDone;
            
        }
        else if (winner == "player1")
        {
            Debug.Log("end level bad!");
            sManager.Play(badFXClip);
            // decreaseLifes returns the lives left. At zero the game ends with die(0), and no
            // restart is scheduled.
            int curLifes = lifeHUD.decreaseLifes();
            if (curLifes == 0)
            {
                isEnd = true;
                Debug.Log("END GAME BAD");
                die(0);
                return;
            }
            // The AI's counter is the entry of numbers that the human does not use.
            int numberToX= playerIndex != 0 ? 0 : 1;
            int i = numbers[numberToX].CurrentChildIndex;
            i++;
            if (i >= numbers[numberToX].children.Length)
            {
                i = numbers[numberToX].children.Length - 1;
            }
            numbers[numberToX].setCurrentChildIndex(i);
            // Unity's Invoke looks the method up by name and calls it after two seconds.
            Invoke("RestartLevel", 2);


        }
        else
        {
            // A draw plays the bad sound and advances both counters before the delayed restart.
            Debug.Log("end level with draw!");
            sManager.Play(badFXClip);
            int i = numbers[playerIndex].CurrentChildIndex;
            i++;
            if (i >= numbers[playerIndex].children.Length)
            {
                i = numbers[playerIndex].children.Length - 1;
            }
            numbers[playerIndex].setCurrentChildIndex(i);

            int numberToX = playerIndex != 0 ? 0 : 1;
            int o = numbers[numberToX].CurrentChildIndex;
            o++;
            if (o >= numbers[numberToX].children.Length)
            {
                o = numbers[numberToX].children.Length - 1;
            }
            numbers[numberToX].setCurrentChildIndex(o);
            Invoke("RestartLevel", 2);

        }
    }

    void GoodEffectDone(ParticleSystemEvent target)
    {
        RestartLevel();
    }

    /// <summary>
    /// Ends the game with die(1) once asked reaches toAsk. Otherwise it starts another round: it
    /// hides every active highlight, destroys the token taken from each occupied cell, clears isEnd
    /// and gives the human the first turn.
    /// </summary>
    void RestartLevel()
    {
        if (asked >= toAsk)
        {
            Debug.Log("END GAME");
            die(1);
            return;
        }
        asked++;
        foreach (Cell item in grid)
        {
            if (!item.isEmpty)
            {
                foreach (var highlight in item.highlights)
                {
                    if (highlight.activeSelf)
                        highlight.SetActive(false);
                }
                Destroy(item.TakeCandy().gameObject);
            }
        }

        isEnd = false;
        player0.NotifyTurn();



    }

    /// <summary>
    /// Chooses one of a cell's highlight objects from the step between the first two tokens of
    /// lastWin, which must hold at least four tokens. Taking positions as (row, col): VerticalCheck
    /// lists increasing rows, giving (-1, 0) and highlights[1] on the last token. LeftUp gives (1,
    /// 1) and highlights[3] on the first token, and RightUp gives (1, -1) and highlights[2].
    /// Horizontal gives (0, 1) and highlights[0] on the last token when the left neighbour was
    /// collected first; a second token on the right gives (0, -1), which only logs a warning.
    /// </summary>
    void highlightWinners(List<Jeton> lastWin)
    {

        foreach (var item in lastWin)
        {
            Debug.Log(item.transform.parent.name);
        }
        GridPoint diff = lastWin[0].transform.parent.gameObject.GetComponent<Cell>().position - lastWin[1].transform.parent.gameObject.GetComponent<Cell>().position;
        bool assigned = false;
        if (diff == new GridPoint(1, -1))
        {
            lastWin[0].transform.parent.gameObject.GetComponent<Cell>().highlights[2].SetActive(true);
            assigned = true;
        }
        else if (diff == new GridPoint(1, 1))
        {
            lastWin[0].transform.parent.gameObject.GetComponent<Cell>().highlights[3].SetActive(true);
            assigned = true;

        }
        else if (diff == new GridPoint(-1, 0))
        {
            lastWin[3].transform.parent.gameObject.GetComponent<Cell>().highlights[1].SetActive(true);
            assigned = true;

        }
        else if (diff == new GridPoint(0, 1))
        {
            lastWin[3].transform.parent.gameObject.GetComponent<Cell>().highlights[0].SetActive(true);
            assigned = true;

        }

        if (assigned == false)
            Debug.LogWarning("Did not find right highlight to use!");


    }

    #region Checks
    /// <summary>
    /// Vertical check for win
    /// </summary>
    public string VerticalCheck(int row, int col, int winConditionNumber, CellGrid grid, string playerName = "")
    {
        // Every check defaults playerName to the owner of the starting cell, so that cell must
        // hold a token, and it counts that token as the first of the line.
        if (string.IsNullOrEmpty(playerName))
            playerName = grid[row][col].Attached.ownerName;

        List<Jeton> winningTokens = new List<Jeton>();
        winningTokens.Add(grid[row][col].Attached);

        // If fewer than winConditionNumber rows remain from row to the edge, no line fits. For
        // example, with 6 rows and row 3, 6 - 3 = 3 < 4, so the method returns at once. Otherwise
        // rows row+1 to row+3 must all hold this owner's tokens.
        if (grid.rows - row < winConditionNumber)
        {
            return "";
        }

        for (int i = row + 1; i <= (row + winConditionNumber) - 1; i++)
        {
            if (grid[i][col].isEmpty)
            {
                return "";
            }
            else if (grid[i][col].Attached.ownerName != playerName)
            {
                return "";
            }
            winningTokens.Add(grid[i][col].Attached);
        }
        // LastWin is replaced only when the check runs at the game's own length, so calls with
        // other lengths leave it unchanged.
        if (winConditionNumber == this.winConditionNumber)
            LastWin = winningTokens;
        return playerName;
    }

    /// <summary>
    /// Horizontal check for win
    /// </summary>
    public string HorizontalCheck(int row, int col, int winConditionNumber, CellGrid grid, string playerName = "")
    {
        if (string.IsNullOrEmpty(playerName))
            playerName = grid[row][col].Attached.ownerName;

        List<Jeton> winningTokens = new List<Jeton>();
        winningTokens.Add(grid[row][col].Attached);

        int count = 1; //already verified center token.

        //check left
        for (int i = col - 1; i >= 0; i--)
        {
            // Scans left and then right. Each scan stops at an empty or foreign cell, or once
            // count reaches the target, so the list never exceeds winConditionNumber tokens.
            // Example with target 4, same-owner columns 1 to 5 and start at column 3: the left
            // scan adds 2 and 1 (count 3), the right scan adds 4 (count 4) and stops.
            if (grid[row][i].isEmpty || grid[row][i].Attached.ownerName != playerName || count >= winConditionNumber)
                break;
            else
                winningTokens.Add(grid[row][i].Attached);
            count++;
        }

        //check right
        for (int i = col + 1; i < grid.cols; i++)
        {
            if (grid[row][i].isEmpty || grid[row][i].Attached.ownerName != playerName || count >= winConditionNumber)
                break;

            else
                winningTokens.Add(grid[row][i].Attached);
            count++;
        }


        if (count >= winConditionNumber)
        {
            if (winConditionNumber == this.winConditionNumber)
                LastWin = winningTokens;
            return playerName;
        }
        else
            return "";

    }

    /// <summary>
    /// Checks if player has won with diagonal
    /// </summary>
    public string LeftUpDiagonalCheck(int row, int col, int winConditionNumber, CellGrid grid, string playerName = "")
    {
        if (string.IsNullOrEmpty(playerName))
            playerName = grid[row][col].Attached.ownerName;

        List<Jeton> winningTokens = new List<Jeton>();
        winningTokens.Add(grid[row][col].Attached);

        int count = 1; //already verified center token.

        // The count < winConditionNumber condition and the count++ in the iterator cap the line.
        // Break skips the iterator, so count always equals the number of tokens collected. This
        // loop walks toward lower row and column indices, and the next one toward higher indices.
        for (int i = row - 1, j = col - 1; i >= 0 && j >= 0 && count < winConditionNumber; i--, j--, count++)
        {
            if (grid[i][j].isEmpty || grid[i][j].Attached.ownerName != playerName)
                break;
            winningTokens.Add(grid[i][j].Attached);
        }

        for (int i = row + 1, j = col + 1; i < grid.rows && j < grid.cols && count < winConditionNumber; count++, i++, j++)
        {
            if (grid[i][j].isEmpty || grid[i][j].Attached.ownerName != playerName)
                break;
            winningTokens.Add(grid[i][j].Attached);
        }


        if (count >= winConditionNumber)
        {
            if (winConditionNumber == this.winConditionNumber)
                LastWin = winningTokens;
            return playerName;
        }
        else
            return "";

    }

    /// <summary>
    /// Checks if player has won with diagonal
    /// </summary>
    public string RightUpDiagonalCheck(int row, int col, int winConditionNumber, CellGrid grid, string playerName = "")
    {
        if (string.IsNullOrEmpty(playerName))
            playerName = grid[row][col].Attached.ownerName;

        List<Jeton> winningTokens = new List<Jeton>();
        winningTokens.Add(grid[row][col].Attached);

        int count = 1; //already verified center token.

        // Same scheme as LeftUpDiagonalCheck along the other diagonal: first toward a lower row
        // and higher column, then toward a higher row and lower column.
        for (int i = row - 1, j = col + 1; i >= 0 && j < grid.cols && count < winConditionNumber; i--, j++, count++)
        {
            if (grid[i][j].isEmpty || grid[i][j].Attached.ownerName != playerName)
                break;
            winningTokens.Add(grid[i][j].Attached);
        }

        for (int i = row + 1, j = col - 1; i < grid.rows && j >= 0 && count < winConditionNumber; count++, i++, j--)
        {
            if (grid[i][j].isEmpty || grid[i][j].Attached.ownerName != playerName)
                break;
            winningTokens.Add(grid[i][j].Attached);
        }


        if (count >= winConditionNumber)
        {
            if (winConditionNumber == this.winConditionNumber)
                LastWin = winningTokens;
            return playerName;
        }
        else
            return "";
    }
    #endregion
}
