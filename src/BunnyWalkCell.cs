/*
 * One cell of the bunny-walk board, which keeps its visuals matched to its inspector fields, in
 * edit mode as well as in play. renderType shows the child of renderSequeunce that fits the cell
 * type. Update calls renderType again, and toggles the door and carrot objects, only when a value
 * differs from the one last applied. Setting AlreedyWalked also shows or hides the highlight
 * object.
 */
using EduUtils.Visual;
using UnityEngine;

[ExecuteInEditMode]
public class BunnyWalkCell : MonoBehaviour
{
    public GameObject highlight;
    public GameObject door;
    public GameObject carrot;
    [ReadOnly]
    [SerializeField]
    private bool alreadyWalked = false;
    public ObjectSequence renderSequeunce;
    [SerializeField]
    private CellType cellType = CellType.WALKABLE_LIGHT;
    public enum CellType { WALKABLE_LIGHT,WALKABLE_DARK,OBSTACLE };
    public bool AlreedyWalked {
        get { return alreadyWalked; }
        set {
            alreadyWalked = value;
            highlight.SetActive(value);
        }
    }
    public CellType CType { get => cellType; set => cellType = value; }
    /// <summary>
    /// Type that was last rendered; Update compares against it each frame.
    /// </summary>
    private CellType oldCellType;
    public bool isCarrot = false;
    public bool isDestination = false;
    public bool isSpawn = false;
    private bool oldIsDestionation = false;
    private bool oldIsCarrot = false;
    private bool needToUpdateDoor = true;
    private bool needToUpdateCarrot = true;

    // Start is called before the first frame update
    void Start()
    {
        renderType();
    }
    void renderType()
    {
        switch (cellType)
        {
            // Child 0 is the dark floor and child 1 is the light floor.
            case (CellType.WALKABLE_DARK):
                renderSequeunce.setCurrentChildIndex(0);
                break;
            case (CellType.WALKABLE_LIGHT):
                renderSequeunce.setCurrentChildIndex(1);
                break;
            case (CellType.OBSTACLE):
                // An obstacle gets one of two looks at random, child 2 or child 3, about half the
                // time each, so it can change whenever the type is rendered again.
                renderSequeunce.setCurrentChildIndex(Random.Range(1f, 100f) <= 50f ? 2 : 3);
                break;
        }
        oldCellType = cellType;
    }
    // Update is called once per frame
    void Update()
    {
        if (cellType != oldCellType)
        {
            renderType();
        }
        // The new flags are compared with the last applied ones, so SetActive runs only on a
        // change; when BunnyWalkLevel clears isCarrot after a pickup, the carrot hides on the next
        // frame.
        needToUpdateDoor = isDestination != oldIsDestionation;
        needToUpdateCarrot = isCarrot != oldIsCarrot;
        if (needToUpdateDoor)
        {
            door.SetActive(isDestination);
            oldIsDestionation = isDestination;
        }
        if (needToUpdateCarrot)
        {
            carrot.SetActive(isCarrot);
            oldIsCarrot = isCarrot;
        }
    }
}
