/*
 * Runs one bunny-walk puzzle. Start puts the bunny on the spawn cell, counts the carrots, and
 * connects cell clicks and the shared keyboard events. A click on a direct neighbour and an arrow
 * key both end in doMove, which checks the target cell and tweens the bunny into it. canMove
 * blocks input from the start of a move until moveDone runs. moveDone marks the cell walked and
 * collects any carrot with DoSound(1); on the destination it raises LevelDone and leaves input
 * locked.
 */
using DG.Tweening;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Events;
public class BunnyWalkLevel : MonoBehaviour
{
    public ParticleSystemCleaner carrotEffectPrefab;
    public float moveSpeed = .5f;
    public Animator bunnyPrefab;
    [ReadOnly]
    public bool canMove = true;
    public BunnyWalkGrid grid;
    /// <summary>
    /// Carrots still on the board; the destination accepts the bunny only once this reaches 0.
    /// </summary>
    int currentCarrotCount;
    KeyboardEventSystem kBoard;
    Animator bunny;
    public event UnityAction LevelDone;
    public event UnityAction<int> DoSound;
    // Start is called before the first frame update
    void Start()
    {
        foreach (BunnyWalkCell c in grid)
        {
            if (c.isSpawn)//PlayerCell
            {
                // A spawn cell must exist, or bunny stays null and the idle Play call at the end
                // of Start fails; with several spawns the field keeps the last bunny.
                bunny = Instantiate(bunnyPrefab);
                bunny.transform.parent = c.transform;
                bunny.transform.localPosition = Vector3.zero;
                // The spawn cell counts as walked, so the bunny can never return to it.
                c.AlreedyWalked = true;//already walked
            }
            if (c.isCarrot)
            {
                currentCarrotCount++;
            }
            // Each cell gets its own MouseEventSystem, and every one reports to cellClick.
            c.gameObject.AddComponent<MouseEventSystem>().MouseEvent += cellClick;
        }
        kBoard = KeyboardEventSystem.getInstance();
        kBoard.KeyBoardEvent += keyDown;
        bunny.Play("idle", 0);
    }

    void OnDestroy()
    {
        // The keyboard singleton outlives this level, and the manager destroys levels on replay
        // and on advance, so the handler has to be removed here.
        kBoard.KeyBoardEvent -= keyDown;
    }

    void cellClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && canMove)
        {
            BunnyWalkCell targetCell = target.GetComponent<BunnyWalkCell>();
            BunnyWalkCell bunnyParent = bunny.transform.parent.gameObject.GetComponent<BunnyWalkCell>();
            GridPoint p = grid.getPositionOfDirectChild(bunnyParent);
            GridPoint[] neighbors = grid.getNeighbors(p, true);
            BunnyWalkCell[] nighbourCells = grid.getChildren(neighbors);
            // IndexOf returns -1 when the clicked cell is not next to the bunny, and then the
            // click is ignored.
            int i = System.Array.IndexOf(nighbourCells, targetCell);
            if (i != -1)
            {
                // The side the neighbour lies on gives the direction, so clicks go through the
                // same doMove checks as keys.
                if (grid.getBelow(p) == targetCell)
                {
                    doMove(MoveDirection.DOWN);
                }
                else if (grid.getAbove(p) == targetCell)
                {
                    doMove(MoveDirection.UP);
                }
                else if (grid.getToLeft(p) == targetCell)
                {
                    doMove(MoveDirection.LEFT);
                }
                else if (grid.getToRight(p) == targetCell)
                {
                    doMove(MoveDirection.RIGHT);
                }
            }
        }
    }

    void keyDown(KeyboardEventType keyboardEventType, KeyCode keyCode)
    {
        if (keyboardEventType == KeyboardEventType.PRESSED)
        {
            // Presses are ignored while a move is still tweening.
            if (canMove)
            {
                MoveDirection mDir = MoveDirection.DOWN;
                switch (keyCode)
                {
                    case (KeyCode.DownArrow):
                        mDir = MoveDirection.DOWN;
                        break;
                    case (KeyCode.UpArrow):
                        mDir = MoveDirection.UP;
                        break;
                    case (KeyCode.LeftArrow):
                        mDir = MoveDirection.LEFT;
                        break;
                    case (KeyCode.RightArrow):
                        mDir = MoveDirection.RIGHT;
                        break;
                }
                doMove(mDir);
            }
        }
    }

    void doMove(MoveDirection direction)
    {
        // Guards against input that arrives before Start has placed a bunny.
        if (bunny == null)
        {
            return;
        }
        // Input locks at once; each path below either unlocks it or leaves that to moveDone.
        canMove = false;
        BunnyWalkCell targetCell = null;
        // Each case looks up the neighbour of the bunny's current parent cell and turns the sprite
        // that way, e.g. UP is 0 and LEFT is 90 degrees on z; the bunny turns even when the move
        // is then refused.
        switch (direction)
        {
            case (MoveDirection.DOWN):
                targetCell = grid.getBelow(bunny.transform.parent.gameObject.GetComponent<BunnyWalkCell>());
                bunny.transform.eulerAngles = new Vector3(0, 0, -180);
                break;
            case (MoveDirection.UP):
                targetCell = grid.getAbove(bunny.transform.parent.gameObject.GetComponent<BunnyWalkCell>());
                bunny.transform.eulerAngles = new Vector3(0, 0, 0);
                break;
            case (MoveDirection.LEFT):
                targetCell = grid.getToLeft(bunny.transform.parent.gameObject.GetComponent<BunnyWalkCell>());
                bunny.transform.eulerAngles = new Vector3(0, 0, 90);
                break;
            case (MoveDirection.RIGHT):
                bunny.transform.eulerAngles = new Vector3(0, 0, -90);
                targetCell = grid.getToRight(bunny.transform.parent.gameObject.GetComponent<BunnyWalkCell>());
                break;
        }
        // The move is refused when there is no cell in that direction, when the cell is an
        // obstacle or already walked, or when it is the destination while carrots remain, e.g.
        // with 2 carrots left the door cell is rejected.
        if (targetCell != null)
        {
            if (targetCell.CType != BunnyWalkCell.CellType.WALKABLE_DARK && targetCell.CType != BunnyWalkCell.CellType.WALKABLE_LIGHT)
            {
                targetCell = null;
            }
            else if (targetCell.AlreedyWalked)
            {
                targetCell = null;
            }
            else if (targetCell.isDestination)
            {
                if (currentCarrotCount != 0)
                {
                    targetCell = null;
                }
            }
        }
        if (targetCell != null)
        {
            // Reparenting keeps the world position, so the local position becomes the offset from
            // the new cell; tweening it to zero slides the bunny across in moveSpeed seconds.
            bunny.transform.parent = targetCell.transform;
            bunny.Play("walk", 0);
            bunny.transform.DOLocalMove(new Vector3(0, 0), moveSpeed).SetEase(Ease.Linear).OnComplete(() => { moveDone(targetCell); });
        }
        else
        {
            canMove = true;
        }
    }
    void moveDone(BunnyWalkCell cell)
    {
        // Marking the cell walked turns on its highlight and blocks any re-entry.
        cell.AlreedyWalked = true;
        if (cell.isCarrot)
        {
            cell.isCarrot = false;
            DoSound?.Invoke(1);
            Instantiate(carrotEffectPrefab, cell.transform.position, Quaternion.identity);
            currentCarrotCount--;
            // Clamp keeps the carrot count from going below zero.
            if (currentCarrotCount < 0)
            {
                currentCarrotCount = 0;
            }
        }
        bunny.Play("idle", 0);
        // On the destination canMove stays false, so no more moves happen before the manager
        // replaces the level.
        if (cell.isDestination)
        {
            Debug.Log("Level done!");
            LevelDone?.Invoke();
        }
        else
        {
            canMove = true;
        }
    }

    public enum MoveDirection { DOWN, UP, LEFT, RIGHT };
}
