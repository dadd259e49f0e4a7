/*
 * Fixed grid occupant that registers with the cell under it when it wakes and reports that it
 * cannot be moved. Objects placed in it move to its position and are hidden, and removing them
 * shows them again. An optional Animator receives add and remove triggers, and a remove trigger
 * also fires whenever any object hovers over the cell.
 */
using UnityEngine;

//A Container is a fixed object on a grid cell that can hold room objects.
public abstract class Container : GridCellOccupant
{
    public Animator anim;
    void Awake()
    {
        SnapToGrid();
    }

    public override bool CanBeMoved()
    {
        return false;
    }

    protected void SnapToGrid()
    {
        // Requires the container to sit over a grid cell when it wakes.
        GridCell currentCell = RoomGrid.GetOverlappingCell(transform.position);
        currentCell.AddContainer(this);
        transform.position = RoomGrid.CellCenter(currentCell);
    }

    /// <summary>
    /// Defaults to false; subclasses such as JoySpace decide which objects count as joyfully placed
    /// here.
    /// </summary>
    public virtual bool IsJoyfulSpotFor(RoomObject obj)
    {
        return false;
    }

    public virtual bool CanBeRemovedFrom()
    {
        return true;
    }

    public virtual void PlaceObjectInContainer(RoomObject obj)
    {
        if (obj == null)
        {
            return;
        }
        obj.transform.position = this.transform.position;
        obj.ShowHide(false);
        if (anim)
        {
            anim.SetTrigger("add");
        }
    }

    public virtual void RemoveObjectFromContainer(RoomObject obj)
    {
        if (obj == null)
        {
            return;
        }
        obj.transform.position = this.transform.position;
        if (anim)
        {
            anim.SetTrigger("remove");
        }
        // Shown again only after the trigger, reversing the hide done on placement.
        obj.ShowHide(true);
    }

    public virtual void SetHovering(RoomObject obj)
    {
        if (anim)
        {
            anim.SetTrigger("remove");
        }
    }
}
