/*
 * Runs one level of a brick-matching puzzle laid out on a grid whose row index grows downward.
 * Clicking a brick removes it with its same-type orthogonal neighbours when the group has three or
 * more, then the bricks above fall into the gaps. Start stamps each cell's occupant with its row
 * and column, hooks clicks on every occupant not named "turtle", and starts a countdown bar. The
 * turtle's collisions decide the outcome: "platform" and a timeout report 0 through
 * TurtleBrickerLevelDone, "goodExit" reports 1, and a "brick" may slide it sideways along an
 * arrow. DoSound sends 0 for bad, 1 for good and 2 for a removal.
 */
using UnityEngine;
using System;
using DG.Tweening;
using EduUtils.GameUtil;
using EduUtils.Visual;
using System.Collections;
using System.Collections.Generic;
using EduUtils.Events;

public class TurtleBricker : MonoBehaviour {
    public event UnityEngine.Events.UnityAction<int> TurtleBrickerLevelDone;
    public event UnityEngine.Events.UnityAction<int> DoSound;
    public float gameTime = 30;
    public float moveLeftOrRightSpeed = 0.2f;
    public GridRep grid;
    /// <summary>
    /// This field is not read in this class. Removal instead reveals a child already inside each
    /// brick.
    /// </summary>
    public ParticleSystemCleaner popEffectPrefab;
    public Transform progressBarFill;
    public GameObject turtle;
    /// <summary>
    /// Slide overwrites these with the coordinates of the brick the turtle touched, so
    /// CheckIfCanSlide inspects that brick's cell.
    /// </summary>
    public BrickController turtleCoords;
    public ObjectSequence turtleSequence;
    public Rigidbody2D turtleRigidBody2D;
    public bool canClick;
   
    private List<GameObject> bricksToRemove;
    
    /// <summary>
    /// Turns each brick's fall distance into its drop duration in MoveBricksDown.
    /// </summary>
    private TimeCalculator timeCalc = new TimeCalculator(1, 0.2f);
    
    public void Start() {    

        for (int i = 0; i < grid.Length; i++)
        {
            for (int j = 0; j < grid[i].elements.Length; j++)
            {
                if (grid[i][j].transform.childCount > 0)
                {
                    GameObject child = grid[i][j].transform.GetChild(0).gameObject;
                    // Each occupant is snapped to its cell's origin, which is the local target
                    // that falling bricks later tween back to.
                    child.transform.localPosition = Vector3.zero;
                    BrickController childCoords = child.GetComponent<BrickController>();
                    childCoords.xCoord = i;
                    childCoords.yCoord = j;
            
                    if(child.name != "turtle") {
                        child.GetOrAddComponent<MouseEventSystem>().MouseEvent += BrickClicked;
                    }
                }
            }
        }

        var ces = turtle.GetOrAddComponent<ColliderEventSystem>();
        ces.ColliderEntered += TurtleColliderEntered;

        PutQ();
    }

    private void TurtleColliderEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        // Name checks run in this order, so a collider whose name matches more than one is handled
        // by the first match.
        if(other.name.Contains("platform")) {
            canClick = false;
            // Killing the bar's tween keeps RanOutOfTime from reporting a second result after this
            // one.
            progressBarFill.DOKill();
            Debug.Log("TURTLE HIT THE FLOOR, RESET LEVEL");
            if (DoSound != null)
            {
                DoSound(0);
            }
            ResetLevel();
        }
        else if(other.name.Contains("goodExit")) {
            canClick = false;
            progressBarFill.DOKill();
            Debug.Log("TURTLE EXITED LEVEL");
            if (DoSound != null)
            {
                DoSound(1);
            }
            EndGameGood();
        }
        else if(other.name.Contains("brick")) {
            // This cancels a pending ResetSequence so it cannot reset the pose during the new
            // slide.
            StopAllCoroutines();
            Slide(other.gameObject);
        }
    }

    private void Slide(GameObject brickObj)
    {
        var childObj = brickObj.GetComponent<ObjectSequence>().CurrentChild;

        var otherBrickController = brickObj.GetComponent<BrickController>();
        turtleCoords.xCoord = otherBrickController.xCoord;
        turtleCoords.yCoord = otherBrickController.yCoord;

        // Only bricks whose current visual is an arrow move the turtle. The arrow's second child
        // with identity rotation means right, and any other rotation means left.
        if (childObj.name.Contains("arrow"))
        {
            if(childObj.transform.GetChild(1).rotation == Quaternion.identity) {
                SlideRight(otherBrickController);
            }
            else {
                SlideLeft(otherBrickController);
            }
        }
    }

    private void SlideRight(BrickController otherBrickController) {
        // The cell one row above the brick and one column right, where the turtle would pass, must
        // be empty. The column bound keeps y+1 inside the grid.
        if (otherBrickController.yCoord + 1 < grid.cols && grid[otherBrickController.xCoord-1][otherBrickController.yCoord+1].transform.childCount == 0)
        {
            if(turtleSequence.CurrentChildIndex != 2){
                // Pose 2 is the slide pose. Update never replaces it, so only ResetSequence
                // returns the turtle to pose 0.
                turtleSequence.setCurrentChildIndex(2);
            }
            if(turtle.transform.localScale != Vector3.one) {
                turtle.transform.localScale = Vector3.one;
            }
            // Only X moves, to the next column's position. moveLeftOrRightSpeed is used as the
            // tween's duration in seconds.
            turtle.transform.DOMoveX(grid[otherBrickController.xCoord][otherBrickController.yCoord+1].transform.position.x, moveLeftOrRightSpeed).SetEase(Ease.Linear).OnComplete(()=>{
                StartCoroutine(ResetSequence());
            });
        }
    }

    private void SlideLeft(BrickController otherBrickController) {
        // This mirrors SlideRight: the upper-left cell must be empty, and the column bound keeps
        // y-1 at or above 0.
        if (otherBrickController.yCoord - 1 >= 0 && grid[otherBrickController.xCoord-1][otherBrickController.yCoord-1].transform.childCount == 0)
        {
            if(turtleSequence.CurrentChildIndex != 2){
                turtleSequence.setCurrentChildIndex(2);
            }
            if(turtle.transform.localScale != new Vector3(-1f, 1f, 1f)){
                // A negative X scale mirrors the turtle so it faces left.
                turtle.transform.localScale = new Vector3(-1f, 1f, 1f);
            }
            turtle.transform.DOMoveX(grid[otherBrickController.xCoord][otherBrickController.yCoord-1].transform.position.x, moveLeftOrRightSpeed).SetEase(Ease.Linear).OnComplete(()=>{
                StartCoroutine(ResetSequence());
            });
        }
    }

    private IEnumerator ResetSequence() {
        yield return new WaitForSeconds(0.1f);
        turtleSequence.setCurrentChildIndex(0);
    }

    private void ResetLevel() {
        if (TurtleBrickerLevelDone != null)
        {
            TurtleBrickerLevelDone(0);
        }
    }

    private void EndGameGood() {
        if (TurtleBrickerLevelDone != null)
        {
            TurtleBrickerLevelDone(1);
        }
    }

    private void PutQ() {
        // The bar's Y scale shrinks linearly to 0 over gameTime seconds. If nothing kills the
        // tween first, its completion reports a loss.
        progressBarFill.DOScaleY(0, gameTime).SetEase(Ease.Linear).OnComplete(RanOutOfTime);
        canClick = true;
    }

    private void RanOutOfTime(){
        canClick = false;
        Debug.Log("RAN OUT OF TIME");
        if (TurtleBrickerLevelDone != null)
        {
            TurtleBrickerLevelDone(0);
        }
    }
    
    private void BrickClicked(GameObject target, MouseEventType type) {
        if (type == MouseEventType.UP && canClick)
        {
            // A new list per click holds the group found by the flood fill. It is not cleared
            // between clicks.
            bricksToRemove = new List<GameObject>();
            CheckNeighbours(target);

            // Groups of one or two bricks are ignored, and only groups of three or more are
            // removed.
            if (bricksToRemove.Count>2) {
                if (DoSound != null)
                {
                    DoSound(2);
                }
                foreach (GameObject brick in bricksToRemove) {
                    // The first child of the brick's current visual is detached and activated so
                    // it stays in the scene after the brick is destroyed.
                    GameObject child = brick.GetComponent<ObjectSequence>().CurrentChild.transform.GetChild(0).gameObject;  
                    child.transform.parent = null;
                    child.SetActive(true);
                     Destroy (brick);
                }
                // Destroy takes effect at the end of the frame, so the 0.1 second delay lets the
                // grid's childCount drop before the bricks fall.
                Invoke("MoveBricksDown", 0.1f);
            }
        }
    }

    private void CheckNeighbours(GameObject target) {
        // The brick is added before its neighbours are visited, so the Contains checks stop the
        // recursion from revisiting it or looping.
        bricksToRemove.Add (target);
        var childCoords = target.GetComponent<BrickController>();
        var currentSequence = target.GetComponent<ObjectSequence>();

        if (childCoords.xCoord - 1 >= 0 && grid[childCoords.xCoord-1][childCoords.yCoord].transform.childCount > 0) {
            var child = grid[childCoords.xCoord-1][childCoords.yCoord].transform.GetChild(0).gameObject;
            // Bricks match when their current visual names agree up to the first underscore; for
            // example, "red_0" matches "red_2". The turtle is never part of a group.
            if(child.name != "turtle" && !bricksToRemove.Contains(child) && child.GetComponent<ObjectSequence>().CurrentChild.name.Split('_')[0] == currentSequence.CurrentChild.name.Split('_')[0]) {
                CheckNeighbours(child);
            }
        }
        // The checks go up (row-1), right (column+1), down (row+1) and left (column-1), each
        // guarded by the grid bounds.
        if ( childCoords.yCoord + 1  < grid.cols && grid[childCoords.xCoord][childCoords.yCoord+1].transform.childCount > 0) {
            var child = grid[childCoords.xCoord][childCoords.yCoord+1].transform.GetChild(0).gameObject;
            if(child.name != "turtle" && !bricksToRemove.Contains(child) && child.GetComponent<ObjectSequence>().CurrentChild.name.Split('_')[0] == currentSequence.CurrentChild.name.Split('_')[0]) {       
                CheckNeighbours(child);
            }
        }
        if (childCoords.xCoord + 1 < grid.rows && grid[childCoords.xCoord+1][childCoords.yCoord].transform.childCount > 0) {
            var child = grid[childCoords.xCoord+1][childCoords.yCoord].transform.GetChild(0).gameObject;
            if(child.name != "turtle" && !bricksToRemove.Contains(child) && child.GetComponent<ObjectSequence>().CurrentChild.name.Split('_')[0] == currentSequence.CurrentChild.name.Split('_')[0]) { 
                CheckNeighbours(child);
            }
        }      
        if (childCoords.yCoord - 1 >= 0 && grid[childCoords.xCoord][childCoords.yCoord-1].transform.childCount > 0) {
            var child = grid[childCoords.xCoord][childCoords.yCoord-1].transform.GetChild(0).gameObject;
            if(child.name != "turtle" && !bricksToRemove.Contains(child) && child.GetComponent<ObjectSequence>().CurrentChild.name.Split('_')[0] == currentSequence.CurrentChild.name.Split('_')[0]) { 
                CheckNeighbours(child);
            }
        }
    }

    private void MoveBricksDown()
    {
        List<GameObject> obectsToMove = new List<GameObject>();
        // Columns are scanned from right to left and rows from the second-lowest upward, so lower
        // bricks settle before the bricks above them look for a gap. The bottom row never moves.
        for (int j = grid.cols - 1; j >= 0; j--)
        {
            for (int i = grid.rows - 2; i >= 0; i--)
            {
                if (grid[i][j].transform.childCount > 0)
                {
                    int newXCoord = GetNewXCoord(i, j);
                    if(newXCoord >= 0)
                    {
                        GameObject child = grid[i][j].transform.GetChild(0).gameObject;
                        obectsToMove.Add(child);
                        // Reparenting keeps the world position, leaving a local offset that the
                        // tween below animates back to zero.
                        child.transform.parent = grid[newXCoord][j].transform;
                        child.GetComponent<BrickController>().xCoord = newXCoord;
                    }
                }
            }
        }

        // maxT tracks the longest drop, so the slide check runs only after every brick has landed.
        float maxT = 0;
        foreach (GameObject g in obectsToMove) {
            var t = timeCalc.calcTime(g.transform.localPosition, Vector3.zero);
            if(t > maxT) {
                maxT = t;
            }
            g.transform.DOLocalMoveY(0, t).SetEase(Ease.InQuad);
        }
        // If nothing moved, maxT stays 0 and the check runs right away.
        Invoke("CheckIfCanSlide", maxT);
    }

    private void CheckIfCanSlide() {
        // An empty cell means the brick under the turtle is gone, so no slide starts here.
        // Otherwise whatever brick now fills that cell decides the next slide.
        if(grid[turtleCoords.xCoord][turtleCoords.yCoord].transform.childCount == 0) {
            return;
        }
        else {
            var brickObj = grid[turtleCoords.xCoord][turtleCoords.yCoord].transform.GetChild(0).gameObject;
            Slide(brickObj);
        }       
    }

    private void LetTurtleFall()
    {
        turtleRigidBody2D.isKinematic = false;
    }
    
    private int GetNewXCoord(int i, int j)
    {
        int newXCoord = -1;
        // The search goes from the bottom row up to just below i and returns the lowest empty
        // cell, or -1 if none. For example, with 5 rows, a brick at row 1, row 4 filled and row 3
        // empty gives 3.
        for (int k = grid.rows - 1; k >= i + 1; k--)
        {
            if (grid[k][j].transform.childCount == 0)
            {
                newXCoord = k;
                break;
            }
        }
        return newXCoord;
    }

    private void Update() {
        // A squared speed above 0.1 (about 0.32 units per second) shows pose 1, and anything
        // slower shows pose 0. Neither branch overrides the slide pose 2.
        if(turtleRigidBody2D.velocity.sqrMagnitude > 0.1f) {
            if(turtleSequence.CurrentChildIndex != 2 && turtleSequence.CurrentChildIndex != 1){
                turtleSequence.setCurrentChildIndex(1);
            }
        }
        else {
            if(turtleSequence.CurrentChildIndex != 2 && turtleSequence.CurrentChildIndex != 0){
                turtleSequence.setCurrentChildIndex(0);
            }
        }
    }
}
