/*
 * Tests the shared library pieces: Randomizer and its rules, GridPoint, GridRep and its generic
 * form, the mouse event processor with its components, and the keyboard event singleton. Reset
 * gives each test a fresh seeded engine and hooks the log. Engine.Load builds scene objects, and
 * Frame runs exactly one engine frame and returns only the lines logged during it. Input is set
 * directly before each frame, so every assert sees the events one frame of that input produced.
 */
using System.Collections.Generic;
using System.Linq;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using UnityEngine;
using Xunit;

/// <summary>A component cell for a component grid.</summary>
public class RulesTestCell : MonoBehaviour
{
}

/// <summary>
/// Closes the generic multi-dimensional array over RulesTestCell, passing the size to its base, so
/// a generic grid can hold component cells.
/// </summary>
[System.Serializable]
public class RulesTestCellArray : MultiDimensionalArray<RulesTestCell>
{
    public RulesTestCellArray(int size) : base(size)
    {
    }
}

/// <summary>
/// Used by GridIsBuiltRowMajorFromItsChildren to check that a grid of components is filled like the
/// plain GameObject grid.
/// </summary>
public class RulesTestGrid : GridRepGenereic<RulesTestCell, RulesTestCellArray>
{
}

/// <summary>
/// Used by MouseEventsReachOnlyEnabledComponentsWithTheirTarget to check that the target arrives as
/// the RulesTestCell component.
/// </summary>
public class RulesTestCellMouseEvent : GenericMouseEvent<RulesTestCell>
{
}

public class LibraryRulesTests
{
    private readonly List<string> log = new List<string>();

    private void Reset(int seed = 1)
    {
        // Reset comes before setting Log, so the new engine logs into the list.
        Engine.Reset(seed);
        Engine.Log = log.Add;
    }

    private static int[] Draw(Randomizer r, int count)
    {
        return Enumerable.Range(0, count).Select(_ => r.getRandom()).ToArray();
    }

    [Fact]
    public void RandomizerGivesEveryValueOfTheInclusiveRangeOnceBeforeRepeating()
    {
        // Repeating over seeds 1 to 20 checks the rule on many shuffles, not only one.
        for (int seed = 1; seed <= 20; seed++)
        {
            Reset(seed);
            Randomizer range = new Randomizer(3, 7);
            // Sorted, five draws from 3..7 give every value once: both bounds are included.
            Assert.Equal(new[] { 3, 4, 5, 6, 7 }, Draw(range, 5).OrderBy(v => v));
            // The pool refills itself: the next round is again the whole range.
            Assert.True(range.randomRule.hasNumbersLeft());
            Assert.Equal(new[] { 3, 4, 5, 6, 7 }, Draw(range, 5).OrderBy(v => v));

            // The array constructor draws indices 0..3, not the elements.
            Randomizer indices = new Randomizer(new[] { 'a', 'b', 'c', 'd' });
            Assert.Equal(new[] { 0, 1, 2, 3 }, Draw(indices, 4).OrderBy(v => v));

            Randomizer semi = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(new GameObject[3]);
            Assert.Equal(new[] { 0, 1, 2 }, Draw(semi, 3).OrderBy(v => v));
        }
    }

    [Fact]
    public void RandomizerWithoutRefillRunsDryUntilReset()
    {
        Reset();
        // With the refill flag false, 0..2 holds three values: two draws leave one, and the third
        // empties the pool.
        Randomizer r = new Randomizer(0, 2, false);
        Draw(r, 2);
        Assert.Equal(1, r.randomRule.getNumbersLeft());
        r.getRandom();
        Assert.False(r.randomRule.hasNumbersLeft());
        Assert.Equal(0, r.randomRule.getNumbersLeft());

        // Reset puts all three values back.
        r.randomRule.Reset();
        Assert.Equal(3, r.randomRule.getNumbersLeft());

        // The array form with the flag behaves the same.
        Randomizer arr = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(new GameObject[2], false);
        Draw(arr, 2);
        Assert.False(arr.randomRule.hasNumbersLeft());
    }

    [Fact]
    public void RandomizerBlockKeepsAValueOutAcrossRefills()
    {
        for (int seed = 1; seed <= 10; seed++)
        {
            Reset(seed);
            Randomizer r = new Randomizer(new GameObject[4]);
            // addBlock takes 2 out of 0..3, leaving three. Nine more draws are three refills, and
            // none returns 2, nor do draws after Reset or draws with repeats.
            r.randomRule.addBlock(2);
            Assert.Equal(3, r.randomRule.getNumbersLeft());
            Assert.Equal(new[] { 0, 1, 3 }, Draw(r, 3).OrderBy(v => v));
            Assert.DoesNotContain(2, Draw(r, 9));
            r.randomRule.Reset();
            Assert.Equal(3, r.randomRule.getNumbersLeft());
            Assert.DoesNotContain(2, Enumerable.Range(0, 20).Select(_ => r.getRandom(true)));
        }
    }

    [Fact]
    public void RandomizerDrawWithRepeatsLeavesThePoolAlone()
    {
        Reset();
        Randomizer r = new Randomizer(1, 3);
        // getRandom(true) draws with repeats and leaves the pool untouched: it still holds 3 after
        // 30 draws, and these draws give each of 1..3.
        int[] values = Enumerable.Range(0, 30).Select(_ => r.getRandom(true)).ToArray();
        Assert.Equal(3, r.randomRule.getNumbersLeft());
        Assert.All(values, v => Assert.InRange(v, 1, 3));
        Assert.Equal(new[] { 1, 2, 3 }, values.Distinct().OrderBy(v => v));
        // getRandom(false) is the plain draw without repeats.
        Assert.Equal(new[] { 1, 2, 3 }, Enumerable.Range(0, 3).Select(_ => r.getRandom(false)).OrderBy(v => v));
    }

    [Fact]
    public void SemiRandomNeverRepeatsAValueRightAwayEvenAcrossRefills()
    {
        for (int seed = 1; seed <= 10; seed++)
        {
            Reset(seed);
            Randomizer semi = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(0, 2);
            int[] values = Draw(semi, 60);
            // With three values, 60 draws cross many refills, where a new round could start with
            // the previous round's last value. SemiRandom never gives the same value twice in a
            // row.
            for (int i = 1; i < values.Length; i++)
            {
                Assert.NotEqual(values[i - 1], values[i]);
            }
        }
    }

    [Fact]
    public void GridPointComparesByValueAndSubtracts()
    {
        // GridPoint compares by value: the same coordinates are equal with equal hashes, a point
        // is not equal to null, and null equals null. Subtraction works per coordinate: (3,1) -
        // (2,2) = (1,-1).
        GridPoint a = new GridPoint(3, 1);
        GridPoint none = null;
        Assert.True(a == new GridPoint(3, 1));
        Assert.True(a != new GridPoint(1, 3));
        Assert.True(a.Equals(new GridPoint(3, 1)));
        Assert.Equal(a.GetHashCode(), new GridPoint(3, 1).GetHashCode());
        Assert.False(a == none);
        Assert.True(none == null);
        Assert.True(a - new GridPoint(2, 2) == new GridPoint(1, -1));
    }

    /// <summary>A GridRep of rows x cols plain children named r{row}c{col}, awake.</summary>
    private static GridRep MakeGrid(int rows, int cols)
    {
        GridRep grid = null;
        // Built inside Engine.Load; the returned grid is already indexed by row and column, as the
        // tests read it straight away.
        Engine.Load(() =>
        {
            GameObject go = new GameObject("grid");
            grid = go.AddComponent<GridRep>();
            grid.rows = rows;
            grid.cols = cols;
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    // Children are added row by row, so child k is named for row k / cols and
                    // column k % cols.
                    new GameObject("r" + i + "c" + j).transform.parent = go.transform;
                }
            }
        });
        return grid;
    }

    private static string[] Names(IEnumerable<GridPoint> points)
    {
        // Turns points back into child names, with x as the row and y as the column.
        return points.Select(p => "r" + p.x + "c" + p.y).ToArray();
    }

    [Fact]
    public void GridIsBuiltRowMajorFromItsChildren()
    {
        Reset();
        GridRep grid = MakeGrid(3, 4);
        // Length is the row count (3), and each row's elements hold the columns (4). grid[1][2] is
        // child 1 × 4 + 2 = 6, named r1c2.
        Assert.Equal(3, grid.Length);
        Assert.Equal(4, grid[0].elements.Length);
        Assert.Equal("r1c2", grid[1][2].name);
        // Enumerating the grid gives the children in row-major order.
        Assert.Equal(Names(from i in Enumerable.Range(0, 3) from j in Enumerable.Range(0, 4) select new GridPoint(i, j)),
                     grid.Cast<GameObject>().Select(g => g.name));

        Assert.True(grid.getPositionOfDirectChild(grid[2][3]) == new GridPoint(2, 3));
        // An object that is not a direct child has no position.
        Assert.Null(grid.getPositionOfDirectChild(new GameObject("stranger")));

        RulesTestGrid cells = null;
        Engine.Load(() =>
        {
            GameObject go = new GameObject("cells");
            cells = go.AddComponent<RulesTestGrid>();
            cells.rows = 2;
            cells.cols = 2;
            for (int i = 0; i < 4; i++)
            {
                GameObject child = new GameObject("cell" + i);
                child.AddComponent<RulesTestCell>();
                child.transform.parent = go.transform;
            }
        });
        // In the 2-by-2 component grid, [1][0] is child 1 × 2 + 0 = 2, which is cell2.
        Assert.Equal("cell2", cells[1][0].name);
        Assert.True(cells.getPositionOfDirectChild(cells[1][1]) == new GridPoint(1, 1));
    }

    [Fact]
    public void GridNeighboursStayInsideAndDiagonalsOnlyWhenAsked()
    {
        Reset();
        GridRep grid = MakeGrid(3, 4);
        GridPoint corner = new GridPoint(0, 0);
        GridPoint middle = new GridPoint(1, 1);
        // A corner has 2 side neighbours, or 3 counting diagonals. The middle cell (1,1) has 4, or
        // 8. Neighbours outside the 3-by-4 grid are never returned.
        Assert.Equal(new[] { "r0c1", "r1c0" }, Names(grid.getNeighbors(corner)).OrderBy(n => n));
        Assert.Equal(new[] { "r0c1", "r1c0", "r1c1" }, Names(grid.getNeighbors(corner, true)).OrderBy(n => n));
        Assert.Equal(new[] { "r0c1", "r1c0", "r1c2", "r2c1" }, Names(grid.getNeighbors(middle, false)).OrderBy(n => n));
        Assert.Equal(8, grid.getNeighbors(middle, true).Length);
        Assert.Equal(3, grid.getNeighbors(new GridPoint(2, 3), true).Length);

        GridPoint[] around = grid.getNeighbors(corner);
        // getChildren maps points to their objects in the same order.
        Assert.Equal(Names(around), grid.getChildren(around).Select(g => g.name));
    }

    [Fact]
    public void GridStepsFollowRowZeroAtTheTopAndGiveNullAtTheEdges()
    {
        Reset();
        GridRep grid = MakeGrid(3, 4);
        GridPoint p = new GridPoint(1, 1);
        // Row 0 is the top row, so below adds one to the row and above subtracts one.
        Assert.Equal("r2c1", grid.getBelow(p).name);
        Assert.Equal("r0c1", grid.getAbove(p).name);
        Assert.Equal("r1c0", grid.getToLeft(p).name);
        Assert.Equal("r1c2", grid.getToRight(p).name);

        // A step off the grid's edge gives null. These overloads take and return GameObjects
        // instead of points.
        Assert.Null(grid.getAbove(grid[0][2]));
        Assert.Null(grid.getBelow(grid[2][2]));
        Assert.Null(grid.getToLeft(grid[1][0]));
        Assert.Null(grid.getToRight(grid[1][3]));
        Assert.Same(grid[1][3], grid.getToRight(grid[1][2]));
        Assert.Same(grid[2][0], grid.getBelow(grid[1][0]));
    }

    /// <summary>A 1x1 box at x with a MouseEventSystem that logs "name TYPE".</summary>
    private GameObject Clickable(string name, float x)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, 0, 0);
        go.AddComponent<BoxCollider2D>();
        // The handler logs the object name and the event type, for example "a DOWN".
        go.AddComponent<MouseEventSystem>().MouseEvent += (target, type) => log.Add(target.name + " " + type);
        return go;
    }

    private string[] Frame()
    {
        log.Clear();
        // The log is cleared first, so the result holds only this frame's events.
        Engine.Step();
        return log.ToArray();
    }

    [Fact]
    public void MouseProcessorSendsDownUpAndClickOnTheSameObject()
    {
        Reset();
        Engine.Load(() =>
        {
            Clickable("a", 0);
            Clickable("b", 3);
        });
        Assert.NotNull(MouseEventProccessor.Instance);

        Input.SetMousePosition(new Vector3(0, 0, 0));
        Assert.Empty(Frame());
        Input.SetMouseButton(0, true);
        // Pressing sends DOWN once, holding sends nothing more, and releasing over the same object
        // sends UP then CLICK.
        Assert.Equal(new[] { "a DOWN" }, Frame());
        Assert.Empty(Frame());
        Input.SetMouseButton(0, false);
        Assert.Equal(new[] { "a UP", "a CLICK" }, Frame());

        // Down on b, up on a: no click.
        Input.SetMousePosition(new Vector3(3, 0, 0));
        Input.SetMouseButton(0, true);
        Assert.Equal(new[] { "b DOWN" }, Frame());
        Input.SetMousePosition(new Vector3(0, 0, 0));
        Input.SetMouseButton(0, false);
        // UP goes to the object under the pointer at release. Since the press began on b, no CLICK
        // follows.
        Assert.Equal(new[] { "a UP" }, Frame());

        // Down on empty space sends nothing.
        Input.SetMousePosition(new Vector3(10, 0, 0));
        Input.SetMouseButton(0, true);
        // With nothing under the pointer, nothing is sent.
        Assert.Empty(Frame());
    }

    [Fact]
    public void MouseProcessorSendsEnterAndExitOnlyWhenCapturing()
    {
        Reset();
        Engine.Load(() =>
        {
            Clickable("a", 0);
            Clickable("b", 3);
        });
        Input.SetMousePosition(new Vector3(0, 0, 0));
        Assert.Empty(Frame());

        // Enter and exit are sent only after capturing is turned on. The next frame then sends
        // ENTER for the object already under the pointer.
        MouseEventProccessor.Instance.captureMouseMouveEvents = true;
        Assert.Equal(new[] { "a ENTER" }, Frame());
        Assert.Empty(Frame());
        Input.SetMousePosition(new Vector3(3, 0, 0));
        // Moving from a to b sends EXIT for a before ENTER for b.
        Assert.Equal(new[] { "a EXIT", "b ENTER" }, Frame());
        Input.SetMousePosition(new Vector3(10, 0, 0));
        Assert.Equal(new[] { "b EXIT" }, Frame());
    }

    [Fact]
    public void MouseEventsReachOnlyEnabledComponentsWithTheirTarget()
    {
        Reset();
        GameObject a = null;
        RulesTestCell cell = null;
        Engine.Load(() =>
        {
            a = Clickable("a", 0);
            cell = a.AddComponent<RulesTestCell>();
        });
        // The handler logs whether the target it receives is the RulesTestCell component.
        a.AddComponent<RulesTestCellMouseEvent>().MouseEvent += (target, type) => log.Add((target == cell) + " " + type);
        // Disabling the MouseEventSystem stops its events. Only the enabled generic component
        // reports the DOWN.
        a.GetComponent<MouseEventSystem>().enabled = false;

        Input.SetMousePosition(new Vector3(0, 0, 0));
        Input.SetMouseButton(0, true);
        Assert.Equal(new[] { "True DOWN" }, Frame());

        // A new scene gets a new processor.
        Reset();
        Assert.Null(MouseEventProccessor.Instance);
        Engine.Load(() => Clickable("b", 0));
        Assert.NotNull(MouseEventProccessor.Instance);
        Input.SetMouseButton(0, true);
        Assert.Equal(new[] { "b DOWN" }, Frame());
    }

    [Fact]
    public void KeyboardReportsMappedKeysDownOnceThenPressedWhileHeld()
    {
        Reset();
        KeyboardEventSystem keys = KeyboardEventSystem.getInstance();
        // getInstance gives the same object until the engine is reset.
        Assert.Same(keys, KeyboardEventSystem.getInstance());
        keys.addKey(KeyCode.UpArrow, KeyCode.LeftArrow);
        // addMap makes A report as LeftArrow.
        keys.addMap(KeyCode.A, KeyCode.LeftArrow);
        keys.KeyBoardEvent += (type, key) => log.Add(type + " " + key);

        Input.SetKey(KeyCode.A, true);
        // A newly pressed key reports DOWN and then PRESSED in the same frame. While held it
        // reports only PRESSED, and release reports nothing.
        Assert.Equal(new[] { "DOWN LeftArrow", "PRESSED LeftArrow" }, Frame());
        Assert.Equal(new[] { "PRESSED LeftArrow" }, Frame());
        Input.SetKey(KeyCode.A, false);
        Assert.Empty(Frame());

        Input.SetKey(KeyCode.UpArrow, true);
        Input.SetKey(KeyCode.B, true);
        // B was never added, so it is ignored.
        Assert.Equal(new[] { "DOWN UpArrow", "PRESSED UpArrow" }, Frame());

        // A new scene gets a fresh instance with no keys and no listeners.
        Reset();
        KeyboardEventSystem fresh = KeyboardEventSystem.getInstance();
        Assert.NotSame(keys, fresh);
        Input.SetKey(KeyCode.UpArrow, true);
        // The new instance has no keys registered, so UpArrow gives no event.
        Assert.Empty(Frame());
    }
}
