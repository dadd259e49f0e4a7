/*
 * One grid cell holding a stack of RoomObjects and, separately, at most one Container. Stacking
 * first positions the new object: the container handles it if there is one, otherwise it goes
 * above the current top object, or at the cell centre when the stack is empty. The cell then
 * records its row and column, rechecks joy placement and pushes it. Removal pops only the top
 * object, and only when that object can move and any container permits removal.
 */
using System.Collections.Generic;
using UnityEngine;

//This class represents an individual cell within the grid. It holds a stack of objects and an optional container.
public class GridCell
{
    public int row { get; private set; }
    public int col { get; private set; }
    Stack<RoomObject> occupants;
    public Container container;

    public GridCell(int row, int col)
    {
        this.row = row;
        this.col = col;
        if (occupants == null)
        {
            occupants = new Stack<RoomObject>();
        }
    }

    public void AddContainer(Container contain)
    {
        container = contain;
        container.SetRowCol(row, col);
        container.transform.position = RoomGrid.CellCenter(row, col);
    }

    public void StackObject(RoomObject occup)
    {
        if (occupants == null)
        {
            occupants = new Stack<RoomObject>();
        }
        // A container takes priority over the stack, so objects in a container cell sit at the
        // container's position rather than piling up.
        if (container != null)
        {
            container.PlaceObjectInContainer(occup);
        }
        else if (occupants.Count > 0)
        {
            occupants.Peek().MoveOccupantToOnTopOfThis(occup);
        }
        else
        {
            occup.transform.position = RoomGrid.CellCenter(row, col);
        }
        occup.SetRowCol(row, col);

        // Runs after the position is set, because the joy check reads the object's current
        // position.
        occup.CheckForJoyPlacement();
        occupants.Push(occup);
    }

    public RoomObject RemoveObject()
    {
        if (occupants == null)
        {
            occupants = new Stack<RoomObject>();
        }
        if (occupants.Count == 0)
        {
            return null;
        }
        // Each refusal returns null without popping, leaving the stack unchanged.
        if (! occupants.Peek().CanBeMoved())
        {
            return null;
        }
        if (container != null)
        {
            if (!container.CanBeRemovedFrom())
            {
                return null;
            }
            RoomObject removed = occupants.Pop();
            container.RemoveObjectFromContainer(removed);
            return removed;
        }
        else
        {
            return occupants.Pop();
        }
    }

    public bool IsEmpty()
    {
        // Counts only stacked objects, so a cell holding just a container still reports empty.
        return occupants.Count == 0;
    }

    public void SetHovering(RoomObject obj)
    {
        if (container == null)
        {
            return;
        }
        container.SetHovering(obj);
    }

    public bool IsJoyfulSpotFor(RoomObject obj)
    {
        if(container == null)
        {
            return false;
        }
        return container.IsJoyfulSpotFor(obj);
    }
}
