/*
 * Picks a column for the computer side of a Connect Four game. Each turn NotifyTurn asks
 * MediumDifficultyAIPosition for a column, which flips a coin between the expert chooser and the
 * easy random chooser, then drops piecePrefab there through Move. The expert path tries four tiers
 * in order: a winning move for the AI, a block of the opponent, a setup move, and finally easy
 * picks filtered so the opponent cannot win on top of the AI's piece. Every search reads the
 * shared CellGrid as grid[row][col], with row 0 at the top and rows - 1 at the bottom. Each search
 * returns -1 when it finds nothing, which sends control on to the next tier. Part of the threat
 * detection is handed to the game controller's directional checks.
 */
using EduUtils.Events;
using UnityEngine;

public class AIPlayer : Player
{
    /// <summary>
    /// Piece prefab handed to Move on every turn; the constructor sets it once.
    /// </summary>
    Jeton piecePrefab;
    /// <summary>
    /// Forwards the tag and controller to Player and keeps the prefab for later moves.
    /// </summary>
    public AIPlayer(string playerTag, ConnectFour gameControler, Jeton piecePrefab) : base(playerTag, gameControler)
    {
        this.piecePrefab = piecePrefab;
    }

    /// <summary>
    /// Reads prevPlayerMove.x as the row and prevPlayerMove.y as the column of the opponent's last
    /// piece. It fixes the opponent as "player0", the AI as "player1" and four in a row to win.
    /// </summary>
    public override void NotifyTurn(EduUtils.GameUtil.GridPoint prevPlayerMove = null)
    {
        //move some column 
        Move(MediumDifficultyAIPosition(gameControler.grid, prevPlayerMove.x, prevPlayerMove.y, "player0", "player1",4), piecePrefab);
    }

    /// <summary>
    /// Random.value lies in [0, 1], so about half of all turns take the expert path and the rest
    /// the easy one. row and col are the opponent's last move and are passed through unchanged.
    /// </summary>
    public int MediumDifficultyAIPosition(CellGrid grid, int row, int col, string playerName, string aiName, int winConditionNumber)
    {
        //Using the expert move for debug/understanding and the easy move for more unpredictable results.
        if (Random.value <= 0.5f)
        {
            Debug.Log("Using expert move!");
            return ExpertDifficultyAIPosition(grid, row, col, playerName, aiName, winConditionNumber);
        }
        else
        {
            Debug.Log("Using easy move!");
            return EasyDifficultyAIPosition(grid, row, col, playerName, winConditionNumber);

        }
    }

    /// <summary>
    /// Returns a column whose top cell (row 0) is empty, drawn at random. searchExact becomes true
    /// when col's top cell is taken or either neighbour still has room; any open column on the
    /// board may then be drawn. Otherwise col is open while both neighbours are full or off the
    /// board, and draws are narrowed to col - 1..col + 1, so only col itself can end the loop.
    /// </summary>
    public int EasyDifficultyAIPosition(CellGrid grid, int row, int col, string playerName, int winConditionNumber)
    {
        //Only find a move near the player
        bool searchExact = false;
        System.Collections.Generic.List<int> coordList = new System.Collections.Generic.List<int>();

        if (!grid[0][col].isEmpty)
        {
            coordList.Add(col);
            searchExact = true;
        }

        if (col > 0 && grid[0][col - 1].isEmpty)
        {
            coordList.Add(col - 1);
            searchExact = true;
        }

        if (col < grid.cols - 1 && grid[0][col + 1].isEmpty)
        {
            coordList.Add(col + 1);
            searchExact = true;
        }


        //Where the AI should move
        int newCol = 0;
        // Caps the outer loop at 10001 passes; if it runs out, the last drawn column is returned
        // without a further room check.
        int attempt = 10000;

        //Randomiser for the col to move on
        EduUtils.GameUtil.Randomizer randomizer = new EduUtils.GameUtil.Randomizer(0, grid.cols - 1, false);

        //Find a place to move
        do
        {
            // Resets the randomizer's rule once it reports no numbers left, before drawing again.
            if (!randomizer.randomRule.hasNumbersLeft()) randomizer.randomRule.Reset();
            newCol = randomizer.getRandom();

            if (searchExact)
            {
                // Keeps drawing until a column with an empty top cell turns up.
                while (!grid[0][newCol].isEmpty)
                {
                    //A while to search for empty col
                    if (!randomizer.randomRule.hasNumbersLeft()) randomizer.randomRule.Reset();
                    newCol = randomizer.getRandom();
                }
            }
            //If there is no free position near the player find a free one anyway
            else
            {
                // Clamps the neighbourhood to the board: col = 0 on a 7-column grid gives from =
                // 0, to = 1, and col = 6 gives 5..6.
                int from = col - 1 < 0 ? 0 : col - 1;
                int to = col + 1 > grid.cols - 1 ? grid.cols - 1 : col + 1;

                // A new Randomizer over this narrow range is built on every pass.
                randomizer = new EduUtils.GameUtil.Randomizer(from, to, false);
                newCol = randomizer.getRandom();
            }

            attempt--;
        } while (attempt >= 0 && !grid[0][newCol].isEmpty);

        //Return col
        return newCol;
    }


    /// <summary>
    /// Returns the first hit from SearchForWin, BlockPlayer and FindSmartMove, in that order, and
    /// falls back to filtered easy picks. row and col feed BlockPlayer and the easy fallback.
    /// </summary>
    public int ExpertDifficultyAIPosition(CellGrid grid, int row, int col, string playerName, string aiName, int winConditionNumber)
    {
        int aiMove = SearchForWin(grid, aiName, winConditionNumber);

        // The searches return -1 for none, so any value above -1 is a column.
        if (aiMove > -1)
        {
            Debug.Log("Found win: " + aiMove);
            return aiMove;
        }

        aiMove = BlockPlayer(grid, row, col, playerName, winConditionNumber);
        if (aiMove > -1)
        {
            Debug.Log("Found block: " + aiMove);
            return aiMove;
        }

        aiMove = FindSmartMove(grid, playerName, aiName, winConditionNumber);
        if (aiMove > -1)
        {
            Debug.Log("Found smart move: " + aiMove);
            return aiMove;
        }

        int candyColumn = 0;
        int emptyCoordX = grid.rows - 1;
        int maxAttempts = 10000;

        // Redraws easy columns while the opponent could win on the cell just above where the AI's
        // piece would land. It gives up after 10001 draws and returns the last one.
        do
        {

            candyColumn = EasyDifficultyAIPosition(grid, row, col, playerName, winConditionNumber);
            // FindEmptyXCoord gives the row one above the landing cell, which is where the
            // opponent's next piece in this column would sit.
            emptyCoordX = FindEmptyXCoord(grid, candyColumn);
            maxAttempts--;
        }
        while (PlayerWillWinNextTurn(emptyCoordX, candyColumn, playerName, winConditionNumber, grid) && maxAttempts >= 0);


        return candyColumn;
    }


    /// <summary>
    /// Scans AI pieces from the top row down and left to right, and returns the first column that
    /// would complete a run of winConditionNumber, or -1. For each piece it tests, in order: a
    /// straight horizontal run, gapped horizontal patterns, a vertical stack, the down-right
    /// diagonal with its gapped patterns, and the up-right diagonal with its gapped patterns.
    /// </summary>
    private int SearchForWin(CellGrid grid, string aiName, int winConditionNumber)
    {
        int winMove = -1;

        for (int i = 0; i < grid.rows; i++)
        {
            for (int j = 0; j < grid.cols; j++)
            {
                if (grid[i][j].isEmpty)
                    continue;

                if (grid[i][j].Attached.ownerName != aiName)
                    continue;

                // Horizontal 
                if (j + winConditionNumber - 2 < grid.cols)
                {
                    // Counts this piece plus AI pieces in columns j + 1..j + winConditionNumber -
                    // 2. With four to win that covers columns j..j + 2, and the count must reach
                    // 3, so all three must be the AI's.
                    int aiConectedTiles = 1;
                    for (int s = j + 1; s <= (j + winConditionNumber - 2); s++)
                    {
                        if (!grid[i][s].isEmpty && grid[i][s].Attached.ownerName == aiName)
                        {
                            aiConectedTiles++;
                        }
                    }

                    // A full run leaves two end cells. The left end j - 1 is tried first, then the
                    // right end j + winConditionNumber - 1, each only if it is empty and
                    // supported. Example: AI at columns 2, 3 and 4 of the bottom row returns 1 if
                    // open, else 5.
                    if (aiConectedTiles >= (winConditionNumber - 1))
                    {
                        if (j - 1 >= 0 && grid[i][j - 1].isEmpty && IsCandyBelow(grid, i, j - 1))
                        {
                            Debug.Log("found horizontal win to left: " + (j - 1));
                            return j - 1;
                        }
                        else if (j + (winConditionNumber - 1) < grid.cols && grid[i][j + (winConditionNumber - 1)].isEmpty && IsCandyBelow(grid, i, j + (winConditionNumber - 1)))
                        {
                            Debug.Log("found horizontal win to right: " + (j + winConditionNumber - 1));
                            return j + winConditionNumber - 1;
                        }
                    }
                }

                // Catches runs split by one gap, such as X _ X X, which the contiguous count above
                // misses.
                winMove = CheckHorizontally0_00(grid, i, j, aiName);
                if (winMove != -1)
                {
                    Debug.Log("found CheckHorizontally0_00 win: " + winMove);
                    return winMove;
                }

                // Vertical
                if (i + winConditionNumber - 2 < grid.rows)
                {
                    // Counts AI pieces stacked below (i, j) in rows i + 1..i + winConditionNumber
                    // - 2. Because rows grow downward, (i, j) is the top of the stack.
                    int aiConectedTiles = 1;
                    for (int s = i + 1; s <= (i + winConditionNumber - 2); s++)
                    {
                        if (!grid[s][j].isEmpty && grid[s][j].Attached.ownerName == aiName)
                        {
                            aiConectedTiles++;
                        }
                    }

                    if (aiConectedTiles >= (winConditionNumber - 1))
                    {
                        // The stack itself supports the cell above it, so no IsCandyBelow test is
                        // needed. Example: AI pieces at rows 3, 4 and 5 with row 2 empty return j.
                        if (i - 1 >= 0 && grid[i - 1][j].isEmpty)
                        {
                            Debug.Log("found verticall win: " + j);
                            return j;
                        }
                    }
                }

                //Left Up Diagonal
                if (i + (winConditionNumber - 2) < grid.rows && j + (winConditionNumber - 2) < grid.cols)
                {
                    // Walks the diagonal where row and column grow together, that is down and to
                    // the right from (i, j).
                    int aiConectedTiles = 1;
                    for (int s = 1; s <= (winConditionNumber - 2); s++)
                    {
                        if (!grid[i + s][j + s].isEmpty && grid[i + s][j + s].Attached.ownerName == aiName)
                        {
                            aiConectedTiles++;
                        }
                    }

                    if (aiConectedTiles >= (winConditionNumber - 1))
                    {
                        // Tries the upper-left end (i - 1, j - 1) first, then the lower-right end
                        // winConditionNumber - 1 steps away, and returns that end's column.
                        if (i - 1 >= 0 && j - 1 >= 0 && grid[i - 1][j - 1].isEmpty && IsCandyBelow(grid, i - 1, j - 1))
                        {
                            Debug.Log("found left up diagonal win: " + (j - 1));
                            return j - 1;
                        }
                        else if (i + (winConditionNumber - 1) < grid.rows && j + (winConditionNumber - 1) < grid.cols && grid[i + (winConditionNumber - 1)][j + (winConditionNumber - 1)].isEmpty && IsCandyBelow(grid, i + (winConditionNumber - 1), j + (winConditionNumber - 1)))
                        {
                            Debug.Log("found left up diagonal win: " + (j + winConditionNumber - 1));
                            return j + winConditionNumber - 1;
                        }
                    }
                }

                // Covers gapped four-cell patterns along the same diagonal, starting at (i, j).
                winMove = CheckLeftUpDiagonally0_00(grid, i, j, aiName);
                if (winMove != -1)
                {
                    Debug.Log("found CheckLeftUpDiagonally0_00 win: " + winMove);
                    return winMove;
                }

                //Right Up Diagonal
                if (i - (winConditionNumber - 2) >= 0 && j + (winConditionNumber - 2) < grid.cols)
                {
                    // Walks the diagonal where the row falls as the column grows, that is up and
                    // to the right.
                    int aiConectedTiles = 1;
                    for (int s = 1; s <= (winConditionNumber - 2); s++)
                    {
                        if (!grid[i - s][j + s].isEmpty && grid[i - s][j + s].Attached.ownerName == aiName)
                        {
                            aiConectedTiles++;
                        }
                    }

                    if (aiConectedTiles >= (winConditionNumber - 1))
                    {
                        // The ends are the lower-left cell (i + 1, j - 1) and the upper-right cell
                        // winConditionNumber - 1 steps away.
                        if (i + 1 < grid.rows && j - 1 >= 0 && grid[i + 1][j - 1].isEmpty && IsCandyBelow(grid, i + 1, j - 1))
                        {
                            Debug.Log("found left up diagonal win: " + (j - 1));
                            return j - 1;
                        }
                        else if (i - (winConditionNumber - 1) >= 0 && j + (winConditionNumber - 1) < grid.cols && grid[i - (winConditionNumber - 1)][j + (winConditionNumber - 1)].isEmpty && IsCandyBelow(grid, i - (winConditionNumber - 1), j + (winConditionNumber - 1)))
                        {
                            Debug.Log("found left up diagonal win: " + (j + winConditionNumber - 1));
                            return j + winConditionNumber - 1;
                        }
                    }
                }

                // This is the last check for this piece; if nothing matches, the scan moves on to
                // the next AI piece.
                winMove = CheckRightUpDiagonally0_00(grid, i, j, aiName);
                if (winMove != -1)
                {
                    Debug.Log("found CheckRightUpDiagonally0_00 win: " + winMove);
                    return winMove;
                }


            }
        }

        // -1 tells ExpertDifficultyAIPosition to go on to blocking.
        return -1;
    }

    /// <summary>
    /// Scans opponent pieces from the top down and left to right, and returns the first column that
    /// cuts off a threat, or -1. Runs of winConditionNumber - 1 come from the controller's
    /// directional checks, called with an empty last argument. Gapped threes reuse the *0_00
    /// pattern checks with the opponent's name, and open or split twos in a row are handled last.
    /// </summary>
    private int BlockPlayer(CellGrid grid, int rows, int cols, string playerName, int winConditionNumber)
    {
        int newCol;
        int winMove = -1;
        //Find Match-3 and if found block it - horizontal
        for (int i = 0; i < grid.rows; i++)
        {
            for (int j = 0; j < grid.cols; j++)
            {
                if (grid[i][j].isEmpty)
                    continue;

                if (grid[i][j].Attached.ownerName != playerName)
                    continue;

                // A vertical run of winConditionNumber - 1 at (i, j) with room above is blocked by
                // playing the same column.
                if (i > 0 && grid[i - 1][j].isEmpty && gameControler.VerticalCheck(i, j, winConditionNumber - 1, grid, "") == playerName)
                {
                    return j;
                }

                // Horizontal End - 3
                if (gameControler.HorizontalCheck(i, j, winConditionNumber - 1, grid, "") == playerName)
                {
                    // Walks left from the piece, passing the opponent's own pieces and empty cells
                    // that are not yet supported. It returns the first empty supported cell and
                    // stops at a piece the opponent does not own or at the board edge.
                    newCol = j - 1;
                    while (newCol >= 0)
                    {
                        if (grid[i][newCol].isEmpty)
                        {
                            if (IsCandyBelow(grid, i, newCol))
                            {
                                return newCol;
                            }
                        }
                        else if (grid[i][newCol].Attached.ownerName != playerName)
                        {
                            break;
                        }

                        newCol--;
                    }


                    // The walk to the right follows the same rules; unlike the diagonal walks, it
                    // has no distance limit.
                    newCol = j + 1;
                    while (newCol < grid.cols)
                    {
                        if (grid[i][newCol].isEmpty)
                        {
                            if (IsCandyBelow(grid, i, newCol))
                            {
                                return newCol;
                            }
                        }
                        else if (grid[i][newCol].Attached.ownerName != playerName)
                        {
                            break;
                        }

                        newCol++;
                    }
                }

                // Blocks gapped horizontal threes such as X X _ X at their gap.
                winMove = CheckHorizontally0_00(grid, i, j, playerName);
                if (winMove != -1)
                {
                    return winMove;
                }

                // Left Up Diagonal End - 3
                if (gameControler.LeftUpDiagonalCheck(i, j, winConditionNumber - 1, grid, "") == playerName)
                {
                    // Walks up-left, then down-right, at most winConditionNumber - 1 columns from
                    // j. It uses the same skip and stop rules as the horizontal walk.
                    int newRow = i - 1;
                    newCol = j - 1;
                    while (newRow >= 0 && newCol >= 0 && (j - newCol) < winConditionNumber)
                    {
                        if (grid[newRow][newCol].isEmpty)
                        {
                            if (IsCandyBelow(grid, newRow, newCol))
                            {
                                return newCol;
                            }
                        }
                        else if (grid[newRow][newCol].Attached.ownerName != playerName)
                        {
                            break;
                        }

                        newRow--;
                        newCol--;
                    }


                    newRow = i + 1;
                    newCol = j + 1;
                    while (newRow < grid.rows && newCol < grid.cols && (newCol - j) < winConditionNumber)
                    {
                        if (grid[newRow][newCol].isEmpty)
                        {
                            if (IsCandyBelow(grid, newRow, newCol))
                            {
                                return newCol;
                            }
                        }
                        else if (grid[newRow][newCol].Attached.ownerName != playerName)
                        {
                            break;
                        }

                        newRow++;
                        newCol++;
                    }
                }

                // Blocks gapped threes on the down-right diagonal from this piece.
                winMove = CheckLeftUpDiagonally0_00(grid, i, j, playerName);
                if (winMove != -1)
                {
                    return winMove;
                }

                // Right Up Diagonal End - 3
                if (gameControler.RightUpDiagonalCheck(i, j, winConditionNumber - 1, grid, "") == playerName)
                {
                    // Walks up-right, then down-left, again limited to winConditionNumber - 1
                    // columns from j.
                    int newRow = i - 1;
                    newCol = j + 1;
                    while (newRow >= 0 && newCol < grid.cols && (newCol - j) < winConditionNumber)
                    {
                        if (grid[newRow][newCol].isEmpty)
                        {
                            if (IsCandyBelow(grid, newRow, newCol))
                            {
                                return newCol;
                            }
                        }
                        else if (grid[newRow][newCol].Attached.ownerName != playerName)
                        {
                            break;
                        }

                        newRow--;
                        newCol++;
                    }

                    newRow = i + 1;
                    newCol = j - 1;
                    while (newRow < grid.rows && newCol >= 0 && (j - newCol) < winConditionNumber)
                    {
                        if (grid[newRow][newCol].isEmpty)
                        {
                            if (IsCandyBelow(grid, newRow, newCol))
                            {
                                return newCol;
                            }
                        }
                        else if (grid[newRow][newCol].Attached.ownerName != playerName)
                        {
                            break;
                        }

                        newRow++;
                        newCol--;
                    }
                }

                // Blocks gapped threes on the up-right diagonal from this piece.
                winMove = CheckRightUpDiagonally0_00(grid, i, j, playerName);
                if (winMove != -1)
                {
                    return winMove;
                }

                //Find ...0OO and return 0
                if (j - 2 >= 0 && j + 1 < grid.cols && !grid[i][j - 1].isEmpty && grid[i][j - 1].Attached.ownerName == playerName && grid[i][j - 2].isEmpty && grid[i][j + 1].isEmpty && IsCandyBelow(grid, i, j - 2) && IsCandyBelow(grid, i, j + 1))
                {
                    // The opponent holds j - 1 and j, and j - 2 and j + 1 are open and supported;
                    // taking the left end j - 2 stops an open three. Example: opponent pieces at 3
                    // and 4 return 2.
                    return j - 2;
                }

                //Find OO0... and return 0
                if (j + 2 < grid.cols && j - 1 >= 0 && !grid[i][j + 1].isEmpty && grid[i][j + 1].Attached.ownerName == playerName && grid[i][j + 2].isEmpty && grid[i][j - 1].isEmpty && IsCandyBelow(grid, i, j - 1) && IsCandyBelow(grid, i, j + 2))
                {
                    // Mirror case: the opponent holds j and j + 1 with open ends j - 1 and j + 2,
                    // and the right end j + 2 is taken.
                    return j + 2;
                }

                //Find .O0O. and return 0
                if (j - 3 >= 0 && j + 1 < grid.cols && !grid[i][j - 2].isEmpty && grid[i][j - 2].Attached.ownerName == playerName && grid[i][j - 1].isEmpty && grid[i][j + 1].isEmpty && grid[i][j - 3].isEmpty && IsCandyBelow(grid, i, j - 1) && IsCandyBelow(grid, i, j - 3) && IsCandyBelow(grid, i, j + 1))
                {
                    // The opponent holds j - 2 and j, with j - 3, j - 1 and j + 1 all open and
                    // supported; filling the gap at j - 1 splits the pair.
                    return j - 1;
                }

                //Find .OOO. and return OOO
                if (j + 3 < grid.cols && j - 1 >= 0 && !grid[i][j + 2].isEmpty && grid[i][j + 2].Attached.ownerName == playerName && grid[i][j + 1].isEmpty && grid[i][j - 1].isEmpty && grid[i][j + 3].isEmpty && IsCandyBelow(grid, i, j - 1) && IsCandyBelow(grid, i, j + 1) && IsCandyBelow(grid, i, j + 3))
                {
                    // The opponent holds j and j + 2, with j - 1, j + 1 and j + 3 open and
                    // supported; the gap at j + 1 is filled.
                    return j + 1;
                }
            }
        }
        // -1 sends the expert chooser on to FindSmartMove.
        return -1;
    }

    /// <summary>
    /// Given a candyName piece at (row, col), looks for a four-cell window on the row that contains
    /// col and holds three of that owner's pieces plus one empty, supported gap. It returns the
    /// gap's column, or -1. The offsets are fixed at 3, so the windows are four cells wide whatever
    /// winConditionNumber is.
    /// </summary>
    private int CheckHorizontally0_00(CellGrid grid, int row, int col, string candyName)
    {
        //Find 00..0.. and return 0
        if (col - 3 >= 0)
        {
            // Windows reaching left, with [X] as the piece at col: X X _ [X] returns col - 1, X _
            // [X] X returns col - 1, and X _ X [X] (the test below) returns col - 2.
            if (grid[row][col - 1].isEmpty)
            {
                //F00..0..
                if (!grid[row][col - 2].isEmpty && !grid[row][col - 3].isEmpty && grid[row][col - 2].Attached.ownerName == candyName && grid[row][col - 3].Attached.ownerName == candyName && IsCandyBelow(grid, row, col - 1))
                {
                    return col - 1;
                }
                //F0.0..0.
                if (col + 1 < grid.cols && !grid[row][col + 1].isEmpty && !grid[row][col - 2].isEmpty && grid[row][col + 1].Attached.ownerName == candyName && grid[row][col - 2].Attached.ownerName == candyName && IsCandyBelow(grid, row, col - 1))
                {
                    return col - 1;
                }
            }
            //F0.00..
            if (grid[row][col - 2].isEmpty && !grid[row][col - 1].isEmpty && !grid[row][col - 3].isEmpty && grid[row][col - 1].Attached.ownerName == candyName && grid[row][col - 3].Attached.ownerName == candyName && IsCandyBelow(grid, row, col - 2))
            {
                return col - 2;
            }
        }

        //Find 0.0...00 and return 0<-
        if (col + 3 < grid.cols)
        {
            // Windows reaching right: [X] _ X X and X [X] _ X return col + 1, and [X] X _ X
            // returns col + 2.
            if (grid[row][col + 1].isEmpty)
            {
                //F.0..0..
                if (!grid[row][col + 2].isEmpty && !grid[row][col + 3].isEmpty && grid[row][col + 2].Attached.ownerName == candyName && grid[row][col + 3].Attached.ownerName == candyName && IsCandyBelow(grid, row, col + 1))
                {
                    return col + 1;
                }
                //F.00..0.
                if (col - 1 >= 0 && !grid[row][col - 1].isEmpty && !grid[row][col + 2].isEmpty && grid[row][col - 1].Attached.ownerName == candyName && grid[row][col + 2].Attached.ownerName == candyName && IsCandyBelow(grid, row, col + 1))
                {
                    return col + 1;
                }
            }

            if (grid[row][col + 2].isEmpty)
            {
                //F0..0.0
                if (!grid[row][col + 1].isEmpty && !grid[row][col + 3].isEmpty && grid[row][col + 1].Attached.ownerName == candyName && grid[row][col + 3].Attached.ownerName == candyName && IsCandyBelow(grid, row, col + 2))
                {
                    return col + 2;
                }
                //F.00.0
                if (col - 1 >= 0 && !grid[row][col - 1].isEmpty && !grid[row][col + 2].isEmpty && grid[row][col - 1].Attached.ownerName == candyName && grid[row][col + 2].Attached.ownerName == candyName && IsCandyBelow(grid, row, col + 1))
                {
                    return col + 1;
                }
            }
        }

        return -1;
    }


    /// <summary>
    /// Checks the four cells running down-right from (row, col), which must hold candyName's piece.
    /// X _ X X returns col + 1 and X X _ X returns col + 2, each only when the gap is supported;
    /// otherwise it returns -1.
    /// </summary>
    private int CheckLeftUpDiagonally0_00(CellGrid grid, int row, int col, string candyName)
    {
        //Find 00.0.. from left up diagonal
        if (row + 3 < grid.rows && col + 3 < grid.cols)
        {
            //Find VF00.0.
            if (grid[row + 1][col + 1].isEmpty && !grid[row + 2][col + 2].isEmpty && !grid[row + 3][col + 3].isEmpty && grid[row + 2][col + 2].Attached.ownerName == candyName && grid[row + 3][col + 3].Attached.ownerName == candyName && IsCandyBelow(grid, row + 1, col + 1))
            {
                return col + 1;
            }
            //Find VFF0.0.
            if (grid[row + 2][col + 2].isEmpty && !grid[row + 1][col + 1].isEmpty && !grid[row + 3][col + 3].isEmpty && grid[row + 1][col + 1].Attached.ownerName == candyName && grid[row + 3][col + 3].Attached.ownerName == candyName && IsCandyBelow(grid, row + 2, col + 2))
            {
                return col + 2;
            }
        }
        return -1;
    }

    /// <summary>
    /// Works like the down-right check, but on the four cells running up-right, from (row, col)
    /// through (row - 3, col + 3).
    /// </summary>
    private int CheckRightUpDiagonally0_00(CellGrid grid, int row, int col, string candyName)
    {
        //Find 00.0.. from right up diagonal
        if (row - 3 >= 0 && col + 3 < grid.cols)
        {
            //Find .ΛΛ00.0 from right up diagonal
            if (grid[row - 1][col + 1].isEmpty && !grid[row - 2][col + 2].isEmpty && !grid[row - 3][col + 3].isEmpty && grid[row - 2][col + 2].Attached.ownerName == candyName && grid[row - 3][col + 3].Attached.ownerName == candyName && IsCandyBelow(grid, row - 1, col + 1))
            {
                return col + 1;
            }
            //Find ..Λ0.0. from right up diagonal
            if (grid[row - 2][col + 2].isEmpty && !grid[row - 1][col + 1].isEmpty && !grid[row - 3][col + 3].isEmpty && grid[row - 1][col + 1].Attached.ownerName == candyName && grid[row - 3][col + 3].Attached.ownerName == candyName && IsCandyBelow(grid, row - 2, col + 2))
            {
                return col + 2;
            }
        }
        return -1;
    }

    /// <summary>
    /// Looks for AI setup moves that grow an AI pair or split pair toward three with room to
    /// extend. The order is: horizontal split, vertical, two horizontal cases, then each diagonal
    /// from both ends. A candidate is dropped if the opponent could then win on the cell just above
    /// the AI's new piece, judged through FindEmptyXCoord and PlayerWillWinNextTurn. Returns -1
    /// when nothing qualifies.
    /// </summary>
    private int FindSmartMove(CellGrid grid, string playerName, string aiName, int winConditionNumber)
    {
        int emptyCoordX = 0;

        for (int i = 0; i < grid.rows; i++)
        {
            for (int j = 0; j < grid.cols; j++)
            {
                if (grid[i][j].isEmpty)
                    continue;

                if (grid[i][j].Attached.ownerName != aiName)
                    continue;


                //Horizontal
                if (j - 1 >= 0 && j + 3 < grid.cols)
                {
                    // Pattern _ A _ A _ across j - 1..j + 3, with every empty cell supported;
                    // playing j + 1 makes an open three. Example: AI at columns 2 and 4 returns 3.
                    if ((grid[i][j - 1].isEmpty && IsCandyBelow(grid, i, j - 1)) && (grid[i][j + 1].isEmpty && IsCandyBelow(grid, i, j + 1)) && !grid[i][j + 2].isEmpty && grid[i][j + 2].Attached.ownerName == aiName && grid[i][j + 3].isEmpty && IsCandyBelow(grid, i, j + 3))
                    {
                        emptyCoordX = FindEmptyXCoord(grid, j + 1);
                        if (!PlayerWillWinNextTurn(emptyCoordX, j + 1, playerName, winConditionNumber, grid))
                        {
                            return j + 1;
                        }
                    }
                }

                //Vertical
                if ((i + 1 - winConditionNumber) >= 0)
                {
                    // i >= winConditionNumber - 1 leaves room for four cells from row i upward. AI
                    // pieces at rows i and i - 1 with row i - 2 empty return j. Example: AI at
                    // rows 5 and 4 of column 2 first checks the opponent at row 2.
                    if (!grid[i][j].isEmpty && grid[i][j].Attached.ownerName == aiName && !grid[i - 1][j].isEmpty && grid[i - 1][j].Attached.ownerName == aiName && grid[i - 2][j].isEmpty)
                    {
                        emptyCoordX = FindEmptyXCoord(grid, j);
                        if (!PlayerWillWinNextTurn(emptyCoordX, j, playerName, winConditionNumber, grid))
                        {
                            return j;
                        }
                    }
                }

                //Horizontal check for .0.OO.
                if ((j + 1 - winConditionNumber) >= 0)
                {
                    // With four to win, each bound here matches the fixed offset 3. This case
                    // needs AI at j - 1 and j, j - 2 empty and supported, and j - 3 empty; playing
                    // j - 2 makes three with an open left end.
                    if (!grid[i][j].isEmpty && grid[i][j].Attached.ownerName == aiName && !grid[i][j - 1].isEmpty && grid[i][j - 1].Attached.ownerName == aiName && grid[i][j - 2].isEmpty && IsCandyBelow(grid, i, j - 2) && grid[i][j - 3].isEmpty)
                    {
                        emptyCoordX = FindEmptyXCoord(grid, j - 2);
                        if (!PlayerWillWinNextTurn(emptyCoordX, j - 2, playerName, winConditionNumber, grid))
                        {
                            return j - 2;
                        }
                    }
                }

                //Horizontal check for .00.0.
                if (j + winConditionNumber - 1 < grid.cols)
                {
                    // Mirror case: AI at j and j + 1, j + 2 empty and supported, and j + 3 empty;
                    // returns j + 2.
                    if (!grid[i][j].isEmpty && grid[i][j].Attached.ownerName == aiName && !grid[i][j + 1].isEmpty && grid[i][j + 1].Attached.ownerName == aiName && grid[i][j + 2].isEmpty && IsCandyBelow(grid, i, j + 2) && grid[i][j + 3].isEmpty)
                    {
                        emptyCoordX = FindEmptyXCoord(grid, j + 2);
                        if (!PlayerWillWinNextTurn(emptyCoordX, j + 2, playerName, winConditionNumber, grid))
                        {
                            return j + 2;
                        }
                    }
                }

                //Left Up Diagonal FFVVVF
                if ((i + 1 - winConditionNumber) >= 0 && ((j + 1 - winConditionNumber) >= 0))
                {
                    // Down-right diagonal seen from its lower end: AI at (i, j) and (i - 1, j -
                    // 1), the target (i - 2, j - 2) supported, and (i - 3, j - 3) empty.
                    if (!grid[i][j].isEmpty && grid[i][j].Attached.ownerName == aiName && !grid[i - 1][j - 1].isEmpty && grid[i - 1][j - 1].Attached.ownerName == aiName && grid[i - 2][j - 2].isEmpty && IsCandyBelow(grid, i - 2, j - 2) && grid[i - 3][j - 3].isEmpty)
                    {
                        emptyCoordX = FindEmptyXCoord(grid, j - 2);
                        if (!PlayerWillWinNextTurn(emptyCoordX, j - 2, playerName, winConditionNumber, grid))
                        {
                            return j - 2;
                        }
                    }
                }

                //Left Up Diagonal VVVFFV
                if ((i + winConditionNumber - 1 < grid.rows) && ((j + winConditionNumber - 1 < grid.cols)))
                {
                    // The same diagonal from its upper end: AI at (i, j) and (i + 1, j + 1), with
                    // the target at (i + 2, j + 2).
                    if (!grid[i][j].isEmpty && grid[i][j].Attached.ownerName == aiName && !grid[i + 1][j + 1].isEmpty && grid[i + 1][j + 1].Attached.ownerName == aiName && grid[i + 2][j + 2].isEmpty && IsCandyBelow(grid, i + 2, j + 2) && grid[i + 3][j + 3].isEmpty)
                    {
                        emptyCoordX = FindEmptyXCoord(grid, j + 2);
                        if (!PlayerWillWinNextTurn(emptyCoordX, j + 2, playerName, winConditionNumber, grid))
                        {
                            return j + 2;
                        }
                    }
                }

                //Right Up Diagonal FFVVVF
                if ((i + winConditionNumber - 1 < grid.rows) && ((j + 1 - winConditionNumber) >= 0))
                {
                    // Up-right diagonal from its upper end: AI at (i, j) and (i + 1, j - 1), the
                    // target (i + 2, j - 2), and (i + 3, j - 3) empty.
                    if (!grid[i][j].isEmpty && grid[i][j].Attached.ownerName == aiName && !grid[i + 1][j - 1].isEmpty && grid[i + 1][j - 1].Attached.ownerName == aiName && grid[i + 2][j - 2].isEmpty && IsCandyBelow(grid, i + 2, j - 2) && grid[i + 3][j - 3].isEmpty)
                    {
                        emptyCoordX = FindEmptyXCoord(grid, j - 2);
                        if (!PlayerWillWinNextTurn(emptyCoordX, j - 2, playerName, winConditionNumber, grid))
                        {
                            return j - 2;
                        }
                    }
                }

                //Right Up Diagonal VVVFFF
                if ((i + 1 - winConditionNumber) >= 0 && ((j + winConditionNumber - 1 < grid.cols)))
                {
                    // Up-right diagonal from its lower end: AI at (i, j) and (i - 1, j + 1), with
                    // the target at (i - 2, j + 2).
                    if (!grid[i][j].isEmpty && grid[i][j].Attached.ownerName == aiName && !grid[i - 1][j + 1].isEmpty && grid[i - 1][j + 1].Attached.ownerName == aiName && grid[i - 2][j + 2].isEmpty && IsCandyBelow(grid, i - 2, j + 2) && grid[i - 3][j + 3].isEmpty)
                    {
                        emptyCoordX = FindEmptyXCoord(grid, j + 2);
                        if (!PlayerWillWinNextTurn(emptyCoordX, j + 2, playerName, winConditionNumber, grid))
                        {
                            return j + 2;
                        }
                    }
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// Scans the column from the bottom row up to its lowest empty cell and returns the row just
    /// above it, which is where an opponent piece would sit after the AI drops here. Example: with
    /// 6 rows and rows 5 and 4 filled, it returns 2. It returns 0 when the lowest empty cell is row
    /// 0 or the column is full.
    /// </summary>
    public int FindEmptyXCoord(CellGrid grid, int col)
    {
        int row = 0;

        for (int i = grid.rows - 1; i >= 0; i--)
        {
            if (grid[i][col].isEmpty)
            {
                row = i - 1 >= 0 ? i - 1 : 0;
                break;
            }
        }

        return row;
    }

    /// <summary>
    /// Returns true as soon as any of VerticalCheck, HorizontalCheck, LeftUpDiagonalCheck or
    /// RightUpDiagonalCheck returns playerName. Each is asked about (row, col) for a full
    /// winConditionNumber run, with playerName as the last argument.
    /// </summary>
    public bool PlayerWillWinNextTurn(int row, int col, string playerName, int winConditionNumber, CellGrid grid)
    {
        //Simulate the player move and return true if he wins next turn
        if (gameControler.VerticalCheck(row, col, winConditionNumber, grid, playerName) == playerName)
        {
            return true;
        }

        if (gameControler.HorizontalCheck(row, col, winConditionNumber, grid, playerName) == playerName)
        {
            return true;
        }

        if (gameControler.LeftUpDiagonalCheck(row, col, winConditionNumber, grid, playerName) == playerName)
        {
            return true;
        }

        if (gameControler.RightUpDiagonalCheck(row, col, winConditionNumber, grid, playerName) == playerName)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True when a piece dropped in col would come to rest at row: either row is the bottom row
    /// (rows - 1) or the cell below is occupied. It does not test (row, col) itself, so callers
    /// check isEmpty first. Example: with 6 rows, row 5 is always true, and row 3 needs (4, col)
    /// filled.
    /// </summary>
    private bool IsCandyBelow(CellGrid grid, int row, int col)
    {
        if (row < grid.rows - 1)
        {
            if (!grid[row + 1][col].isEmpty)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
            return true;
    }

    /// <summary>
    /// Override of Player's hook; it only dispatches the move-done event through the base class.
    /// </summary>
    protected override void moveDone()
    {
        dispatchMoveDoneEvent();
    }
}
