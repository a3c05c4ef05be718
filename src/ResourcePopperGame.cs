using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;

/// <summary>
/// A column-pushing match game: clicking a group of two or more same-type resources removes them
/// and fills that type's bar, while new columns keep entering from the right. The game is won when
/// every bar reaches 100, and lost when a push finds a resource already in column 0.
/// </summary>
public class ResourcePopperGame : MainGameScript
{
    public int toCollectPerType = 10;
    public float pushIntervalInSeconds = 10;
    /// <summary>
    /// The initial fill covers columns fillTo through fillFrom inclusive, so the defaults fill 7
    /// columns (7..13). Column 14 is refilled by every push, so fillFrom should stay below it.
    /// </summary>
    public int fillFrom = 13;
    public int fillTo = 7;

    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip clickFX;

    public ResourceGrid grid;
    public ObjectSequence resourcePrefab;
    public ScalingBar[] bars;
    public ObjectSequence pushButton;
    public ParticleSystemCleaner[] goodEffectPrefabs;

    public GameObject fallHolder;
    
    // Private fields
    private Randomizer resourceTypeRandom;
    /// <summary>
    /// Shared by every fall and slide animation, so all move times are derived from the same two
    /// settings.
    /// </summary>
    private TimeCalculator tCalc = new TimeCalculator(1f, 0.2f);
    private bool canClick;
    /// <summary>
    /// Cleared once the game has ended either way, so the win check and the fall sequence can each
    /// run only once.
    /// </summary>
    private bool checkEnd = true;
    /// <summary>
    /// Written by each push and read in Update, which starts the losing fall on the next frame.
    /// </summary>
    private bool endReached;
    private bool canForcePush = true;

    // Int array to keep track of how many resources of every
    // type have already been destroyed
    private int[] destroyed;

    // Sounds
    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip clickFXClip;

    void Start()
    {
        // Reset sound maanger to use this scene's AudioListener
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        // Init sounds
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");

        // Init the randomizer to select next resource type
        resourceTypeRandom = new Randomizer(resourcePrefab.children);

        // Fill initial grid
        for (int c = fillTo; c <= fillFrom; c++)
        {
            fillColl(c);
        }


        // Assign mouse events listeners 
        for (int i = 0; i < grid.rows; i++)
        {
            for (int j = 0; j < grid.cols; j++)
            {
                ResourceCell rCell = grid[i][j];
                rCell.position = new GridPoint(i, j);
                // Grid positions must be assigned before the first processGrid, because flood fill
                // looks up neighbours by position.
                rCell.gameObject.AddComponent<ResourceCellMouseEvent>().MouseEvent += this.doCellClick;
            }
        }

        // We need as many ints as there are types of resources
        destroyed = new int[resourcePrefab.children.Length];

        // Make sure all array elements are zero
        for (int i = 0; i < resourcePrefab.children.Length; i++)
        {
            destroyed[i] = 0;
        }

        // Initial grid process
        processGrid();

        // Start clicking
        this.canClick = true;

        // Start the repeating push
        InvokeRepeating("doRepeatPush", pushIntervalInSeconds, pushIntervalInSeconds);

        // Add force push button logic
        this.pushButton.gameObject.AddComponent<MouseEventSystem>().MouseEvent += this.pushButtonClicked;
    }

    private void pushButtonClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && this.canClick)
        {
            sManager.Play(clickFXClip);
            this.forcePush();
        }
    }

    private void doRepeatPush()
    {
        // A failed push means column 0 was already occupied.
        endReached = !this.pushToRight();
    }

    private void doCellClick(ResourceCell target, MouseEventType type)
    {
        // A ChildType of -1 marks an empty cell.
        if (type == MouseEventType.DOWN && this.canClick && target.ChildType != -1)
        {
            // Gather matching resources using a "fill tool"
            var foundCells = new List<ResourceCell>();
            // Cells still animating are left out of the group, so a resource in flight cannot be
            // matched.
            doFloodFill(target, foundCells);

            // Check if enoiugh resources have been gathered
            if (foundCells.Count >= 2)
            {
                // Store the values for later use in the particle system done callback
                var cType = target.ChildType;
                var cCount = foundCells.Count;

                // Remove all the found matching resources
                ParticleSystemCleaner particleEffect = null;
                sManager.Play(goodFXClip);
                foreach (ResourceCell rc in foundCells)
                {
                    ObjectSequence toDel = rc.removeResource();

                    // The effect prefab is chosen by the resource's type index, so
                    // goodEffectPrefabs needs one entry per resource type.
                    particleEffect = Instantiate(goodEffectPrefabs[toDel.CurrentChildIndex], toDel.transform.position,
                        Quaternion.identity);
                    Destroy(toDel.gameObject);
                }

                // Only the last spawned effect reports completion, so the win check runs once per
                // removed group.
                particleEffect.ParticleSystemDone += this.goodEffectDone;
                // A group of 3 adds 3 to its type's count, capped at toCollectPerType; with the
                // default 10, counts 8 + 3 give 10.
                this.addToDestroyed(cType, cCount);
                processGrid();
            }
        }
    }

    /// <summary>
    /// The win check waits for the effect so the last pop is seen before the game ends.
    /// </summary>
    private void goodEffectDone(ParticleSystemEvent target)
    {
        if (this.checkEnd)
        {
            // Check if end is reached
            bool finished = true;
            for (int i = 0; i < bars.Length; i++)
            {
                if (bars[i].precentage < 100)
                {
                    finished = false;
                }
            }

            if (finished)
            {
                // END GAME, good!
                Debug.Log("end game good!");
                canClick = false;
                checkEnd = false;
                die(1);
            }
        }
    }

    // Adds to the number of destroyed resources and updates the bars
    private void addToDestroyed(int rType, int count)
    {
        int curVal = this.destroyed[rType];
        curVal += count;

        // Cannot collect more than needed
        if (curVal > this.toCollectPerType)
        {
            curVal = this.toCollectPerType;
        }

        this.destroyed[rType] = curVal;

        // Update the bars
        this.updateBars();
    }

    // Updates all the progress bars
    private void updateBars()
    {
        for (int i = 0; i < bars.Length; i++)
        {
            // Bar i is assumed to belong to resource type i, so bars must not outnumber the
            // resource types.
            bars[i].precentage = ScalingBar.calculatePrecentage(destroyed[i], toCollectPerType);
        }
    }

    // Flood fill algorithm
    private void doFloodFill(ResourceCell target, List<ResourceCell> resultList)
    {
        // Check if this tile is already hit, or if it needs animation
        if (!resultList.Contains(target) && !target.needsAnimation)
        {
            resultList.Add(target);
            // Neighbours are fetched with false, which is taken here to mean no diagonals, so only
            // edge-adjacent cells join a group.
            var vals = grid.getChildren(grid.getNeighbors(target.position, false));
            foreach (var v in vals)
            {
                if (v.ChildType == target.ChildType)
                {
                    doFloodFill(v, resultList);
                }
            }
        }
    }

    // Properly fills a column of the grid
    private void fillColl(int colIndex)
    {
        for (int i = 0; i < grid.rows; i++)
        {
            var o = Instantiate(resourcePrefab);
            // Passing true lets a type repeat across draws.
            o.setCurrentChildIndex(this.resourceTypeRandom.getRandom(true));
            grid[i][colIndex].addResource(o);
            o.transform.localPosition = Vector3.zero;
        }
    }

    // Fills the pusher with new resources, pushes everything to the right.
    // Returns TRUE if push succeeded, FALSE if push failed, because the end is reached
    private bool pushToRight()
    {
        // Fill pusher
        this.fillColl(14);

        // Process from right to left for easier logic
        for (int i = grid.rows - 1; i >= 0; i--)
        {
            // Columns are scanned from left to right, so the destination cell j-1 has already been
            // emptied before a resource moves into it.
            for (int j = 0; j < grid.cols; j++)
            {
                ResourceCell o = grid[i][j];
                if (o.ChildType != -1)
                {
                    // Check if last tile
                    if (j == 0)
                    {
                        // End reeached!
                        return false;
                    }

                    // Remove resource
                    ObjectSequence res = o.removeResource();
                    // Stops any running tween so the new slide is not overwritten by an older
                    // target.
                    res.transform.DOKill(false);

                    // Add resource to next tile
                    grid[i][j - 1].addResource(res, true);
                    grid[i][j - 1].needsAnimation = true;
                }
            }
        }

        this.animateInToPlace();

        return true;
    }

    // Processes the grid (checks if gravity is needed, checks if squezing towards right is needed)
    private void processGrid()
    {
        // Gravity runs first so that only a fully emptied bottom cell triggers a column slide.
        this.doGravity();
        this.doSqueze();
        this.animateInToPlace();
    }

    // Squeeze all resources towards right side
    private void doSqueze()
    {
        // Process from right to left
        for (int i = grid.cols - 2; i >= 1; i--)
        {
            // Check if col is empty
            if (grid[6][i].ChildType == -1)
            {
                // Find first full coll
                GridPoint pos = this.GetFirstToRight(6, i);
                // Make sure that a next occupied coll is found
                if (pos != null)
                {
                    // Move whole col
                    for (int k = 0; k < grid.rows; k++)
                    {
                        // Check if there is something to move
                        if (grid[k][pos.y].ChildType != -1)
                        {
                            ObjectSequence s = grid[k][pos.y].removeResource();
                            this.grid[k][i].addResource(s, true);
                        }
                    }
                }
            }
        }
    }

    // Pull down stuff that has nothing below it
    private void doGravity()
    {
        // Process from bottom to top
        for (int i = 6; i >= 1; i--)
        {
            for (int j = 0; j < grid.cols; j++)
            {
                // Check if cell is empty
                if (grid[i][j].ChildType == -1)
                {
                    // The search starts at row i itself, but the cell is known to be empty, so the
                    // nearest resource above is returned.
                    GridPoint p = getFirstAbove(i, j);
                    if (p != null)
                    {
                        // Move from p to grid[i][j]
                        ObjectSequence m = grid[p.x][p.y].removeResource();
                        if (m != null)
                        {
                            grid[i][j].addResource(m, true);
                        }
                    }
                }
            }
        }
    }

    // Animates all new children to their new position
    private void animateInToPlace()
    {
        // Store the anims too
        var animCells = new List<ResourceCell>();
        var maxYTime = 0f;
        var maxXTime = 0f;
        // First animate the Y
        foreach (ResourceCell c in this.grid)
        {
            if (c.ChildType != -1 && c.needsAnimation)
            {
                // Calc time
                var time = tCalc.calcTime(Mathf.Abs(c.Child.transform.localPosition.y));

                // Move down
                c.Child.transform.DOLocalMoveY(0, time).SetEase(Ease.Linear);

                animCells.Add(c);
                if (time > maxYTime)
                {
                    maxYTime = time;
                }
            }
        }

        foreach (ResourceCell c in this.grid)
        {
            if (c.ChildType != -1 && c.needsAnimation)
            {
                // Calc time
                var time = tCalc.calcTime(Mathf.Abs(c.Child.transform.localPosition.x));

                // Move horizontally
                c.Child.transform.DOLocalMoveX(0, time).SetEase(Ease.Linear).SetDelay(maxYTime);

                animCells.Add(c);
                if (time > maxXTime)
                {
                    maxXTime = time;
                }
            }
        }

        // A cell can be added twice, once per pass, which only sets the flag again; the flags
        // clear after both phases, the sum of the two longest times.
        StartCoroutine(clearAnimFlags(animCells, maxXTime + maxYTime));
    }

    private IEnumerator clearAnimFlags(List<ResourceCell> animatedCells, float duration)
    {
        yield return new WaitForSeconds(duration);
        foreach (ResourceCell p in animatedCells)
        {
            p.needsAnimation = false;
        }
    }


    // Returns the coll of the first non-empty tile, searching from a certain point towards right
    private GridPoint GetFirstToRight(int row, int col)
    {
        // "Toward right" here means decreasing index, because pushes move resources toward column
        // 0.
        for (int i = col; i >= 0; i--)
        {
            // Test if the bottom cell is occupied
            if (grid[6][i].ChildType != -1)
            {
                return new GridPoint(6, i);
            }
        }

        return null;
    }

    // Returns the first gridpoint above the select one
    private GridPoint getFirstAbove(int row, int col)
    {
        for (int i = row; i >= 0; i--)
        {
            if (grid[i][col].ChildType != -1)
            {
                return new GridPoint(i, col);
            }
        }

        return null;
    }

    private void Update()
    {
        if (checkEnd && endReached)
        {
            this.CancelInvoke("doRepeatPush");
            this.canClick = false;

            // Stop the pushing with one column
            sManager.Play(badFXClip);

            // The whole column 0 is reparented under fallHolder so it rotates as one piece.
            for (int i = 0; i < grid.rows; i++)
            {
                grid[i][0].transform.parent = this.fallHolder.transform;
            }

            Debug.Break();
            this.fallHolder.transform.DORotate(new Vector3(0, 0, 90), 2, RotateMode.Fast).SetEase(Ease.InExpo).OnComplete(this.doneFall);

            this.checkEnd = false;
        }
        else if (!endReached)
        {
            // Catch force push
            if (Input.GetKeyUp(KeyCode.Space))
            {
                this.forcePush();
            }
        }
    }

    private void doneFall()
    {
        Debug.Log("End game bad!");
        die(0);
    }

    /// <summary>
    /// Cancels the timer and restarts it a second later, so a manual push also resets the interval
    /// to the next automatic push.
    /// </summary>
    private void forcePush()
    {
        if (!this.canForcePush)
        {
            return;
        }

        this.pushButton.CurrentChildIndex = 1;
        this.canForcePush = false;
        this.CancelInvoke("doRepeatPush");
        endReached = !pushToRight();
        StartCoroutine(resetForcePush(1f));
    }

    private IEnumerator resetForcePush(float delay)
    {
        yield return new WaitForSeconds(delay);
        InvokeRepeating("doRepeatPush", pushIntervalInSeconds, pushIntervalInSeconds);
        canForcePush = true;
        this.pushButton.CurrentChildIndex = 0;
    }
}
