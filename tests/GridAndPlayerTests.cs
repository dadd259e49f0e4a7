/*
 * Tests RoomGrid and PlayerController on their own: each constructor resets the engine with
 * Host.Unload and builds only the GameObjects it needs, with no room scene. The assembly attribute
 * turns off parallel runs for every test class in the assembly, because they share the engine's
 * state.
 */
using System.Linq;
using InControl;
using UnityEngine;
using Xunit;

// The engine's state is global, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RoomGridTests
{
    public RoomGridTests()
    {
        Host.Unload();
        new GameObject("Grid").AddComponent<RoomGrid>();
    }

    static RoomObject NewObject()
    {
        return new GameObject("Object").AddComponent<RoomObject>();
    }

    [Fact]
    public void TheCellUnderACellsCentreIsThatCellAndOutsideThereIsNone()
    {
        GridCell cell = RoomGrid.GetCell(5, 2);
        Assert.Same(cell, RoomGrid.GetOverlappingCell(RoomGrid.CellCenter(cell)));
        // row holds the first index passed to GetCell and col the second.
        Assert.Equal((5, 2), (cell.row, cell.col));
        // x = -0.5 lies left of column 0 and y = 6.5 above the top row, so both give null.
        Assert.Null(RoomGrid.GetOverlappingCell(new Vector3(-0.5f, 2, 0)));
        Assert.Null(RoomGrid.GetOverlappingCell(new Vector3(3, 6.5f, 0)));
    }

    [Fact]
    public void AnObjectReleasedPastTheEdgeLandsInTheEdgeCell()
    {
        RoomObject obj = NewObject();
        // x = 9.3 lies past column 7 and y = -2 below row 0, so the object snaps to (7, 0).
        obj.transform.position = new Vector3(9.3f, -2, 0);
        RoomGrid.SnapToOverlappingCell(obj);
        Assert.Same(obj, RoomGrid.TryGetObjectAtPosition(RoomGrid.CellCenter(7, 0)));
    }

    [Fact]
    public void ARandomUnoccupiedCellHoldsNoObjectAndNoContainer()
    {
        new GameObject("Space").AddComponent<JoySpace>(); // wakes at (0, 0) and snaps into that cell
        for (int x = 0; x < 8; x++)
        {
            for (int y = 0; y < 6; y++)
            {
                // Every cell but three gets an object; (0, 0) holds the JoySpace as container,
                // leaving (3, 3) and (7, 5) free.
                if ((x, y) != (0, 0) && (x, y) != (3, 3) && (x, y) != (7, 5)) RoomGrid.GetCell(x, y).StackObject(NewObject());
            }
        }
        var drawn = new System.Collections.Generic.HashSet<(int, int)>();
        for (int i = 0; i < 100; i++)
        {
            GridCell cell = RoomGrid.GetRandomUnoccupiedCell();
            drawn.Add((cell.row, cell.col));
        }
        // 100 draws reach only the two free cells, so a cell with a container counts as occupied.
        Assert.Equal(new[] { (3, 3), (7, 5) }, drawn.OrderBy(c => c));
    }
}

public class PlayerControllerTests
{
    readonly PlayerController player;

    public PlayerControllerTests()
    {
        Host.Unload();
        player = new GameObject("Player1").AddComponent<PlayerController>();
    }

    [Fact]
    public void HoldingDForSixtyFramesMovesPlayerOneThreeUnitsRight()
    {
        Host.Keys.Add(Key.D);
        // 60 frames for three units is 0.05 units per frame.
        for (int i = 0; i < 60; i++) Host.Frame();
        Assert.Equal(3, player.transform.position.x, 3);
        Assert.Equal(0, player.transform.position.y, 3);
        Assert.Equal((1f, 0f), (player.lastInput.x, player.lastInput.y));
    }

    [Fact]
    public void OnePressOfLeftShiftFlipsIsFinished()
    {
        Host.Keys.Add(Key.LeftShift);
        Host.Frame();
        // The key is held over two frames but isFinished flips once, and releasing it afterwards
        // leaves the flag set.
        Host.Frame();
        Assert.True(player.isFinished);
        Host.Keys.Clear();
        Host.Frame();
        Assert.True(player.isFinished);
    }
}
